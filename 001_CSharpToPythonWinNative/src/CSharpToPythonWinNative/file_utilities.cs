using System.Collections.Generic;
using System.IO;
using System.Text;
using CSharpToPythonLogic;

namespace Dorbevo
{
    // The file look-ups of the compare and the project conversion, over the project reading of the library.
    internal static class file_utilities
    {
        /// <summary>
        /// Adds the files of the folder and of its sub-folders whose names match the pattern ("*.cs"); the build and IDE
        /// folders (bin, obj, .vs) are searched too only when searchSubfoldersForFiles.
        /// </summary>
        public static void addQualifyingFilesRecurse(string folder, string pattern, List<string> files, bool searchSubfoldersForFiles)
        {
            ApplicationConsoleCommon.GetFilesRecursive(folder, pattern, files, !searchSubfoldersForFiles);
        }

        /// <summary>The assembly a project file builds (its AssemblyName, else the file's name), and the encoding of the file.</summary>
        public static void GetAssemblyName(string projectFile, out string assemblyName, out Encoding encoding)
        {
            ApplicationConsoleCommon.ReadFileContents(projectFile, out string contents, out encoding);
            int index = StringExtensions.IndexOfIgnoreCase(contents, "<AssemblyName>");
            assemblyName = index > -1 ? ProjectStateProvider.Instance.GetElementValue(contents, "<AssemblyName>", index) : "";
            if (assemblyName.Length == 0)
                assemblyName = Path.GetFileNameWithoutExtension(projectFile);
        }
    }
}
