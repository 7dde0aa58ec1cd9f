using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Dorbevo
{
    // The source files of a project, as the project conversion gathers them (the library's Cinnamon).
    internal static class project_utilities
    {
        public static string noCsFilesFound => "No " + Product.SourceExtension + " files were found for the project.";

        /// <summary>
        /// Finds the project file in the project folder that builds the assembly, and adds its source files (full paths)
        /// and their folders relative to the project folder, as a project conversion gathers them. showError when no
        /// source file was found (no such project, a legacy project, or a project without source files).
        /// </summary>
        public static void GetAssemblyNameAndListAssignment(string projectFolder, string assemblyName, out string projectFile, List<string> sourceFiles, List<string> relativeFolders, out bool showError)
        {
            projectFile = "";
            foreach (string candidate in Directory.GetFiles(projectFolder, "*" + ProductFileType.ProjectExtension))
            {
                file_utilities.GetAssemblyName(candidate, out string candidateAssemblyName, out Encoding _);
                if (candidateAssemblyName == assemblyName)
                {
                    projectFile = candidate;
                    break;
                }
            }
            if (projectFile.Length > 0)
            {
                ((ProjectState)ProjectStateProvider.Instance).ClearProjectState(projectFile);
                ApplicationConsoleCommon.ReadFileContents(projectFile, out string contents);
                Cinnamon.ParseProjectFileProjects(projectFolder, contents, out _, sourceFiles, relativeFolders, out bool _);
            }
            showError = sourceFiles.Count == 0;
        }
    }
}
