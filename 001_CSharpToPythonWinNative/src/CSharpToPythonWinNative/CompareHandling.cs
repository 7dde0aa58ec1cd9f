/*
 * Opens the compare window for a converted project or folder. compareProjectOrFolder branches on
 * what the original path is. For a project file, the source list comes from the project utilities;
 * for a folder, the folder is scanned for files with the original extension. In both cases the
 * converted folder is scanned, top level only, for files with the converted extension, and both
 * lists go to winCompareNonSynced. Missing paths and empty source lists are reported in info boxes
 * over the main window, so MainUI.winmain_instance must be set for those messages to appear.
 */
using Avalonia.Controls;
using CSharpToPython;
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Dorbevo
{
    static class compareHandling
    {
        public static async Task compareProjectOrFolder(string originalPathAndFile, string convertedPath)
        {
            // A path that names an existing file is treated as a project file; an existing
            // directory is handled in the branch further down.
            if (File.Exists(originalPathAndFile))
            {
                string originalPath = Path.GetDirectoryName(originalPathAndFile);
                // For a project, the converted path is the output folder and is scanned as given.
                string convertedPathAndFile = convertedPath;
                if (Directory.Exists(convertedPathAndFile))
                {
                    List<string> originalFiles;
                    bool showError;
                    // Fills originalFiles from the project. showError is consulted only when that
                    // list is non-empty, and then it brings up the no-source-files message instead
                    // of the compare window.
                    compareHandling.FillOriginalCsFileListFromOriginalAndConvertedProjectFiles(originalPath, originalPathAndFile,
                        out originalFiles, out showError);
                    if (originalFiles.Count > 0)
                    {
                        if (showError)
                        {
                            await MainUI.show_message_box_static_async(project_utilities.noCsFilesFound);
                        }
                        else
                        {
                            List<string> convertedFiles = new List<string>();
                            await compareHandling.FillConvertedCsFileList(convertedPathAndFile, convertedFiles);
                            winCompareNonSynced compare = new winCompareNonSynced(originalFiles, convertedFiles);
                            await compare.ShowDialog(MainUI.winmain_instance);
                        }
                    }
                    else
                        await MainUI.show_message_box_static_async("No files in " + originalPath + " were found.");
                }
                else
                    await MainUI.show_message_box_static_async("The path " + convertedPathAndFile + " was not found.");
            }
            else if (Directory.Exists(originalPathAndFile))
            {
                List<string> originalFiles = new List<string>();
                List<string> convertedFiles = new List<string>();
                await compareHandling.FillOriginalAndConvertedCsFileListsFromFolders(originalPathAndFile, convertedPath,
                    originalFiles, convertedFiles);
                // Messages for a missing converted folder or an empty source folder were already
                // shown by the fill method, so an empty list here just ends quietly.
                if (originalFiles.Count > 0)
                {
                    winCompareNonSynced compare = new winCompareNonSynced(originalFiles, convertedFiles);
                    await compare.ShowDialog(MainUI.winmain_instance);
                }
            }
            else
                await MainUI.show_message_box_static_async(originalPathAndFile + " was not found.");
        }

        /// <summary>
        /// Scans only the top level of each folder. The converted folder is scanned only when
        /// original files were found, so convertedFiles stays empty otherwise.
        /// </summary>
        static async Task FillOriginalAndConvertedCsFileListsFromFolders(string pathStart, string convertedPath,
            List<string> originalFiles, List<string> convertedFiles)
        {
            if (Directory.Exists(pathStart))
            {
                if (Directory.Exists(convertedPath))
                {
                    // The pattern is "*" followed by the extension, which matches every file
                    // ending in it.
                    file_utilities.addQualifyingFilesRecurse(pathStart, "*" + csUtilities.originalExt, originalFiles, searchSubfoldersForFiles: false);
                    if (originalFiles.Count > 0)
                        file_utilities.addQualifyingFilesRecurse(convertedPath, "*" + csUtilities.convertedExt, convertedFiles, searchSubfoldersForFiles: false);
                    else
                        await MainUI.show_message_box_static_async("The path " + pathStart + " did not contain any original source code files.");
                }
                else
                    await MainUI.show_message_box_static_async("The path " + convertedPath + " was not found.");
            }
            else
                await MainUI.show_message_box_static_async("The path " + pathStart + " was not found.");
        }

        /// <summary>
        /// Reads the assembly name from the project file, then lets project_utilities fill
        /// originalFiles and set showError for that project.
        /// </summary>
        static void FillOriginalCsFileListFromOriginalAndConvertedProjectFiles(string originalPath, string originalPathAndFile,
            out List<string> originalFiles, out bool showError)
        {
            originalFiles = new List<string>();
            List<string> originalFilesInProject = new List<string>();
            string assemblyName;
            Encoding original_encoding;
            file_utilities.GetAssemblyName(originalPathAndFile, out assemblyName, out original_encoding);
            project_utilities.GetAssemblyNameAndListAssignment(originalPath, assemblyName,
                out _, originalFiles, originalFilesInProject, out showError);
        }

        /// <summary>
        /// Top-level scan of the converted folder; a missing folder leaves convertedFiles empty and
        /// shows a message instead.
        /// </summary>
        static async Task FillConvertedCsFileList(string convertedPath, List<string> convertedFiles)
        {
            if (Directory.Exists(convertedPath))
                file_utilities.addQualifyingFilesRecurse(convertedPath, "*" + csUtilities.convertedExt, convertedFiles, searchSubfoldersForFiles: false);
            else
                await MainUI.show_message_box_static_async("The path " + convertedPath + " was not found.");
        }


    }

}
