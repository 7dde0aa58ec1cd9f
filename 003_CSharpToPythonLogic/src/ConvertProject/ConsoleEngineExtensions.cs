namespace CSharpToPythonLogic.ConvertProject
{
    /// <summary>
    /// Members that the console's file handling calls on the engine's string and option classes, which those classes do
    /// not have: plain ordinal text operations (over the engine's StringExtensions and StringTools), and the option only
    /// the console reads (kept in ConverterOptions, so an options file sets it).
    /// </summary>
    static class ConsoleEngineExtensions
    {
        private const string UnixLineEndingsKey = "unix_line_endings";

        private const string CopyNonCodeFilesKey = "copy_non_code_files";

        extension(StringExtensions)
        {
            public static bool Includes(string text, string value) => StringExtensions.IndexOfOrdinal(text, value) > -1;
        }

        extension(StringHelper)
        {
            public static bool EqualsIgnoreCase(string text, string value) => StringExtensions.EqualsIgnoreCase(text, value);

            public static bool StartsWithIgnoreCase(string text, string value) => StringExtensions.StartsWithIgnoreCase(text, value);

            public static bool EndsWithIgnoreCase(string text, string value) => StringExtensions.EndsWithIgnoreCase(text, value);

            public static int IndexOfIgnoreCase(string text, string value, int startIndex) => StringExtensions.IndexOfIgnoreCase(text, value, startIndex);

            public static bool ContainsAnyIgnoreCase(string text, IReadOnlyList<string> values) => StringExtensions.ContainsAnyIgnoreCase(text, values);

            /// <summary>The index of the first white-space character at or after startIndex; -1 if there is none.</summary>
            public static int IndexOfWhitespace(string text, int startIndex)
            {
                for (int i = Math.Max(startIndex, 0); i < text.Length; i++)
                {
                    if (char.IsWhiteSpace(text[i]))
                    {
                        return i;
                    }
                }

                return -1;
            }

            /// <summary>The index of the last '.' at or before startIndex (the whole text when startIndex is -1); -1 if there is none.</summary>
            public static int LastIndexOfPeriod(string text, int startIndex) => startIndex < 0 ? text.LastIndexOf('.') : text.LastIndexOf('.', startIndex);
        }

        extension(StringUtilities)
        {
            public static string ReplaceFirst(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => StringTools.ReplaceText(text, find, replacement, replaceAll, caseSensitive);

            public static string ReplaceAll(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => StringTools.ReplaceText(text, find, replacement, replaceAll, caseSensitive);

            public static List<string> SplitToList(string text, char separator, bool trimParts) => StringTools.SplitTextIfNeeded(text, separator, trimParts);
        }

        extension(TextHelper)
        {
            public static int LastIndexOfDirectorySeparator(string path, int startIndex) => StringExtensions.LastIndexOfSlash(path, startIndex);
        }

        extension(global::Options.Current)
        {
            /// <summary>Write converted files with "\n" line ends instead of "\r\n".</summary>
            public static bool UseUnixLineEndings
            {
                get => ConverterOptions.GetOption(UnixLineEndingsKey, false);
                set => ConverterOptions.PutOption(UnixLineEndingsKey, value);
            }
        }

        extension(global::Options.Conversion)
        {
            /// <summary>A project conversion copies the project's other files (all but its C# files and IDE files) into the target folder.</summary>
            public static bool CopyNonCodeFiles
            {
                get => ConverterOptions.GetOption(CopyNonCodeFilesKey, false);
                set => ConverterOptions.PutOption(CopyNonCodeFilesKey, value);
            }
        }

        extension(FolderItem item)
        {
            /// <summary>The project of a project group's item (ProjectGroupParser.GetProjects).</summary>
            public string ProjectFilePath => item.SourceProject;
        }

        extension(SourceFileEntry assembly)
        {
            /// <summary>The assembly file of a project reference (PackageAssemblyInfo).</summary>
            public string Path => assembly._filePath;

            public string AssemblyName => assembly._filenameNoExtension;

            /// <summary>An assembly of that name is already among the trusted platform assemblies, so it is not read again.</summary>
            public bool IsAlreadyTrusted
            {
                get => assembly._isProcessed;
                set => assembly._isProcessed = value;
            }
        }

        /// <summary>The index of the last directory separator of a path ('/', or '\' when it has none) at or before startIndex (-1: the end).</summary>
        public static int LastSeparatorIndex(this string path, int startIndex) => StringExtensions.LastIndexOfSlash(path, startIndex);
    }
}
