namespace CSharpToPythonConsole
{
    // A recent project conversion as the settings store (ElnoRio) keeps it, under the ids of ConversionResultMessages.
    partial class ConversionResultMessagesDateGrouped
    {
        public string _g2699 => ResultPath;

        public string _g2700 => OriginalPath;

        public DateTime _g2698 => ConvertedDateTime;
    }
}
