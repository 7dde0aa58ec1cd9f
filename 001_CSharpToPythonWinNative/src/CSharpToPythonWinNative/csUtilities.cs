namespace Dorbevo
{
    /// <summary>The languages and file extensions of the product, as the dialogs and the compare ask for them.</summary>
    internal static class csUtilities
    {
        public static bool vb => ProductFileType.SourceIsVB;

        public static bool csharp => ProductFileType.SourceIsCSharp;

        public static bool java => ProductFileType.SourceIsJava;

        public static string originalExt => ProductFileType.SourceCodeExtension;

        public static string convertedExt => ProductFileType.TargetFileExtension;
    }
}
