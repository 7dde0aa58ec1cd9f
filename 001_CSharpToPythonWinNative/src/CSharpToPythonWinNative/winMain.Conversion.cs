/*
 * Adds winMain's commands to convert a folder, a single project, or the projects of an options
 * project group, and to compare originals with converted files. Each path first gathers the source
 * files, by searching a folder or by parsing the project file and resolving its assembly
 * references, with a dialog for any left unresolved. It then asks for and checks a target folder
 * and runs ConvertFilesAsync. That method waits for assembly reading, converts on a worker thread
 * under a cancellable wait window, and writes the results. The last source and target are kept so
 * Compare can open them without asking.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using CSharpToPythonLogic;

namespace Dorbevo
{
    // The commands of winMain that convert a folder, a project or a project group, and compare. A project's files and
    // references are read as the console reads them (the library's Cinnamon); all are converted by FileSetConverter.
    internal partial class winMain
    {
        /// <summary>
        /// Empty until a conversion succeeds or Compare asks for folders; while either field is
        /// empty, Compare asks for both.
        /// </summary>
        private string _lastOriginal = "";
        private string _lastConverted = "";

        partial void AttachConversionCommands()
        {
            mnuConvertFolder.Click += mnuConvertFolder_Click;
            mnuConvertProject.Click += mnuConvertProject_Click;
            mnuFile.SubmenuOpened += mnuFile_SubmenuOpened;
            mnuCompare.Click += mnuCompare_Click;
            // The menu items are enabled here, after their handlers are attached.
            mnuConvertFolder.IsEnabled = mnuConvertProject.IsEnabled = mnuCompare.IsEnabled = true;
        }

        private async void mnuConvertFolder_Click(object? sender, RoutedEventArgs e)
        {
            string sourceFolder = await FileDialogs.ShowSelectFolderAsync("Select the Folder to Convert", folderSettings.LastSourceFolder, this);
            if (sourceFolder.Length == 0)
                return;
            folderSettings.LastSourceFolder = sourceFolder;
            List<string> sourceFiles = new List<string>();
            ApplicationConsoleCommon.CollectFiles(sourceFolder, "*" + Product.SourceExtension, sourceFiles, false);
            // Checked before asking for the target folder, so the user is not asked where to put
            // nothing.
            if (sourceFiles.Count == 0)
            {
                await MainUI.show_message_box_static_async(this, "There are no " + Product.SourceExtension + " files in " + sourceFolder + ".");
                return;
            }
            string targetFolder = await SelectTargetFolderAsync(sourceFolder, "");
            if (targetFolder.Length == 0)
                return;
            FileSetConverter? converter = await ConvertFilesAsync(sourceFiles, sourceFolder, targetFolder, null, "Converting the files of " + sourceFolder + "...");
            if (converter != null)
            {
                // Set only when the conversion was not cancelled, so Compare does not pick up a
                // folder that produced no files.
                _lastOriginal = sourceFolder;
                await ReportAsync(converter, targetFolder);
            }
        }

        private async void mnuConvertProject_Click(object? sender, RoutedEventArgs e)
        {
            List<FilePickerFileType> projectTypes = new List<FilePickerFileType> { new FilePickerFileType(ProductFileType.Source + " Project Files") { Patterns = new[] { "*" + ProductFileType.ProjectExtension } } };
            string projectFile = await FileDialogs.ShowOpenFileAsync("Select the Project to Convert", projectTypes, folderSettings.LastSourceProjectFolder, this);
            if (projectFile.Length == 0)
                return;
            FileSetConverter? converter = await ConvertProjectAsync(projectFile, "", false);
            if (converter != null)
                await ReportAsync(converter, _lastConverted);
        }

        // The project groups of the options, each a command that converts its projects; there is none without groups.
        private void mnuFile_SubmenuOpened(object? sender, RoutedEventArgs e)
        {
            // Rebuilt each time the File menu opens, so it follows any change to the groups in the
            // options.
            mnuConvertProjectGroup.Items.Clear();
            foreach (string group in ConverterOptions.ProjectGroups)
            {
                MenuItem item = new MenuItem { Header = group };
                // Each handler captures its own group string from the loop variable.
                item.Click += async (s, args) => await ConvertProjectGroupAsync(group);
                mnuConvertProjectGroup.Items.Add(item);
            }
            mnuConvertProjectGroup.IsEnabled = mnuConvertProjectGroup.Items.Count > 0;
        }

        private async void mnuCompare_Click(object? sender, RoutedEventArgs e)
        {
            // With no remembered pair, both folders are asked for; cancelling the second picker
            // leaves _lastConverted empty, and nothing is compared.
            if (_lastOriginal.Length == 0 || _lastConverted.Length == 0)
            {
                _lastOriginal = await FileDialogs.ShowSelectFolderAsync("Select the Folder of the Original Files", folderSettings.LastSourceFolder, this);
                if (_lastOriginal.Length == 0)
                    return;
                _lastConverted = await FileDialogs.ShowSelectFolderAsync("Select the Folder of the Converted Files", folderSettings.LastTargetFolder, this);
            }
            if (_lastConverted.Length > 0)
                await compareHandling.compareProjectOrFolder(_lastOriginal, _lastConverted);
        }

        /// <summary>Converts the projects of a project group of the options into their target folders, as the console's ConvertProjectGroup does.</summary>
        private async Task ConvertProjectGroupAsync(string group)
        {
            IReadOnlyList<FolderItem> projects = ConverterOptions.GetProjects(group);
            if (projects.Count == 0)
            {
                await MainUI.show_message_box_static_async(this, "The project group " + group + " has no projects.");
                return;
            }
            int fileCount = 0;
            foreach (FolderItem project in projects)
            {
                // A project whose target folder is "" gets a folder dialog; true tells reference
                // resolution that the project is part of a group.
                FileSetConverter? converter = await ConvertProjectAsync(project.SourceProject, project.TargetFolder, true);
                // A cancel in any project stops the whole group and skips the summary. A project
                // that returns null for another reason just adds no files to the count.
                if (AppCore.IsCancelled)
                    return;
                fileCount += converter?.ConvertedFiles.Count ?? 0;
            }
            await MainUI.show_message_box_static_async(this, "The conversion of the project group " + group + " is complete: " + fileCount + " files were converted.");
        }

        /// <summary>
        /// Converts the source files of a project into the target folder (asked for when ""), with their folders below
        /// the project folder. Unresolved references are shown in winAssemblyResolution. Null when nothing was converted.
        /// </summary>
        private async Task<FileSetConverter?> ConvertProjectAsync(string projectFile, string targetFolder, bool partOfProjectGroup)
        {
            // Reset first, so a cancel left over from an earlier run does not make a group stop
            // after a project that returns before converting.
            AppCore.IsCancelled = false;
            string projectFolder = Path.GetDirectoryName(Path.GetFullPath(projectFile)) ?? "";
            folderSettings.LastSourceProjectFolder = projectFolder;
            ProjectState project = (ProjectState)ProjectStateProvider.Instance;
            // The project state is cleared before parsing; EndProjectConversion in the finally
            // block runs on every exit, including early returns and exceptions.
            project.ClearProjectState(projectFile);
            try
            {
                ApplicationConsoleCommon.ReadFileContents(projectFile, out string contents);
                List<string> sourceFiles = new List<string>();
                List<string> relativeFolders = new List<string>();
                Cinnamon.ParseProjectFileProjects(projectFolder, contents, out string expandedContents, sourceFiles, relativeFolders, out bool isLegacyProject);
                // A legacy project is reported in preference to the no-files message; the file
                // name is appended so a group run shows which project it was.
                string problem = isLegacyProject ? Cinnamon.LegacyProjectMessage : sourceFiles.Count == 0 ? project_utilities.noCsFilesFound + " (" + Path.GetFileName(projectFile) + ")" : "";
                if (problem.Length > 0)
                {
                    await MainUI.show_message_box_static_async(this, problem);
                    return null;
                }
                targetFolder = await SelectTargetFolderAsync(projectFolder, targetFolder);
                if (targetFolder.Length == 0)
                    return null;
                // The callback is set before the reference search, and it is bound to this
                // project's file.
                Cinnamon.PromptUser = unresolved => ResolveAssembliesAsync(projectFile, unresolved);
                // False means the user stopped at the reference dialog, so this project is not
                // converted.
                if (!await Cinnamon.FindAssemblyReferences(projectFolder, expandedContents, projectFile + ".user", partOfProjectGroup, projectFile))
                    return null;
                // Any mapping messages are shown before the conversion starts.
                if (AssemblyMappings.Messages.Length > 0)
                    await MainUI.show_message_box_static_async(this, AssemblyMappings.Messages);
                FileSetConverter? converter = await ConvertFilesAsync(sourceFiles, projectFolder, targetFolder, relativeFolders, "Converting the project " + Path.GetFileName(projectFile) + "...");
                if (converter != null)
                    _lastOriginal = projectFile;
                return converter;
            }
            finally
            {
                project.EndProjectConversion();
            }
        }

        /// <summary>The assembly-resolution dialog for the references of a project that were not resolved; false when the user stops the conversion.</summary>
        private async Task<bool> ResolveAssembliesAsync(string projectFile, List<UnresolvedAssembly> unresolvedAssemblies)
        {
            // When the options ignore every unresolved reference, no dialog is shown and
            // conversion goes on; an empty list also counts as all ignored.
            if (unresolvedAssemblies.TrueForAll(IsIgnoredAssembly))
                return true;
            winAssemblyResolution resolution = new winAssemblyResolution(Path.GetDirectoryName(projectFile) ?? "", Path.GetFileName(projectFile), unresolvedAssemblies, out _);
            await resolution.ShowDialog(this);
            // The dialog's choice is read only after it has closed.
            return resolution.ContinueWithConversion;
        }

        /// <summary>Whether the options ignore the unresolved assembly, so that the assembly-resolution dialog does not list it.</summary>
        private static bool IsIgnoredAssembly(UnresolvedAssembly assembly)
        {
            assembly.ExtractValuesToDerivedClass(out string fullName, out _, out _);
            return CSharpLanguage.IsIgnoredAssembly(fullName);
        }

        /// <summary>The target folder (asked for when ""), checked as the console checks it; "" when there is none.</summary>
        private async Task<string> SelectTargetFolderAsync(string sourceFolder, string targetFolder)
        {
            if (targetFolder.Length == 0)
                targetFolder = await FileDialogs.ShowSelectFolderAsync("Select the Folder for the Converted Files", folderSettings.LastTargetFolder, this);
            if (targetFolder.Length == 0)
                return "";
            // The target folder is checked against the source folder; when it fails, the reason is
            // shown and "" is returned.
            if (!ApplicationConsoleCommon.ValidateTargetFolder(targetFolder, sourceFolder, out string message))
            {
                await MainUI.show_message_box_static_async(this, message);
                return "";
            }
            // Remembered only once it is valid, so a rejected folder is not offered next time.
            folderSettings.LastTargetFolder = targetFolder;
            return targetFolder;
        }

        /// <summary>
        /// Converts the files on a worker thread while winWait shows which file it is at (Cancel stops it), after the
        /// .NET assemblies the conversion needs are read, and writes the converted files. Null when cancelled.
        /// </summary>
        private async Task<FileSetConverter?> ConvertFilesAsync(List<string> sourceFiles, string sourceRoot, string targetFolder, List<string>? relativeFolders, string message)
        {
            // The assembly reading started at program start must end before any conversion state
            // is touched.
            await MainUI.showWaitForMetadataRefThreadDialog();
            // Conversion state lists are cleared so that nothing from a previous run carries over.
            ConversionState.SafeClearLists();
            AppCore.IsCancelled = false;
            // The last argument is true exactly for a folder conversion, which has no relative
            // folders.
            FileSetConverter converter = new FileSetConverter(sourceFiles, sourceRoot, targetFolder, relativeFolders, relativeFolders == null);
            // The work runs on a pool thread through Task.Run; the code below runs only after the
            // modal wait window closes.
            await new winWait(message, "", true, () => Task.Run(async () =>
            {
                // ReadAsync finishes before Convert starts, both on the same worker task.
                await ((ConsoleServiceHost)ServiceHost._current).Conversion.ReadAsync();
                await converter.Convert();
            })).ShowDialog(this);
            if (AppCore.IsCancelled)
            {
                await MainUI.show_message_box_static_async(this, "The conversion was cancelled.");
                return null;
            }
            // Files are written only after the whole run has ended uncancelled; a cancel writes
            // none of them.
            foreach (ConvertedFile file in converter.ConvertedFiles)
                ApplicationConsoleCommon.WriteFile(file.FilePath, file.Code, file.FileEncoding);
            _lastConverted = targetFolder;
            return converter;
        }

        private async Task ReportAsync(FileSetConverter converter, string targetFolder)
        {
            // For example: "12 files (340 lines) were converted into C:\out."
            await MainUI.show_message_box_static_async(this, converter.ConvertedFiles.Count + " files (" + converter.LineCount + " lines) were converted into " + targetFolder + ".");
        }
    }
}
