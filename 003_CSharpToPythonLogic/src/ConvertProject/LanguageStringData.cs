namespace CSharpToPythonLogic.ConvertProject
{
    /// <summary>
    /// The names and file extensions of the product's languages (ProductFileType), as the console's texts and file
    /// handling use them; SourceLanguage and FileExtensions are other names of this class.
    /// </summary>
    static class LanguageStringData
    {
        /// <summary>The source language ("C#").</summary>
        public static string Name => ProductFileType.Source;

        /// <summary>The extension of the source files (".cs").</summary>
        public static string Extension => ProductFileType.SourceCodeExtension;

        /// <summary>The source files or folder as texts name them ("C# source").</summary>
        public static string SourceDescription => ProductFileType.Source + " source";

        public static string SourceLanguageName => Name;

        public static string SourceFileExtension => Extension;

        /// <summary>A Visual Basic "My Project" folder becomes "Properties" in the converted project (VB to C#): not for Python.</summary>
        public static bool RenameMyProjectFolder => ProductFileType.SourceIsVB && !ProductFileType.TargetIsVB;

        /// <summary>A C# "Properties" folder becomes "My Project" in the converted project (to VB): not for Python.</summary>
        public static bool RenamePropertiesFolder => !ProductFileType.SourceIsVB && ProductFileType.TargetIsVB;

        /// <summary>
        /// Every .Designer file with a .resx beside it is taken for a form's designer code and left out of a project
        /// conversion. Not for Python: only resource designers are left out, a form's designer code is converted.
        /// </summary>
        public static bool TreatDesignerFilesAsForms => false;

        public static string TargetLanguageName => ProductFileType.Target;

        public static string ProjectFileExtension => ProductFileType.ProjectExtension;

        public static bool IsVisualBasicSource => ProductFileType.SourceIsVB;

        public static string _csharpFilenameExtension => ProductFileType.SourceCodeExtension;

        public static string _pythonFilenameExtension => ProductFileType.TargetFileExtension;
    }
}
