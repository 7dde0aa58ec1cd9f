namespace CSharpToPythonConsole
{
    // A recent folder conversion as the settings store (ElnoRio) keeps it, under its ids: source, target and date.
    partial class ConversionResultMessages
    {
        public string _g2699 => ResultPath;

        public string _g2700 => OriginalPath;

        public DateTime _g2698 => ConvertedDateTime;
    }
}
