using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using CSharpToPythonLogic;

namespace Dorbevo
{
    // The commands of winMain that convert a folder, a project or a project group, and compare.
    internal partial class winMain
    {
        private string _lastOriginal = "";
        private string _lastConverted = "";

        partial void AttachConversionCommands()
        {
            mnuConvertFolder.Click += mnuConvertFolder_Click;
            mnuConvertProject.Click += mnuConvertProject_Click;
            mnuFile.SubmenuOpened += mnuFile_SubmenuOpened;
            mnuCompare.Click += mnuCompare_Click;
            mnuConvertFolder.IsEnabled = mnuConvertProject.IsEnabled = mnuCompare.IsEnabled = true;
        }

        private async void mnuConvertFolder_Click(object? sender, RoutedEventArgs e)
        {
            string sourceFolder = await FileDialogs.ShowSelectFolderAsync("Select the Folder to Convert", folderSettings.LastSourceFolder, this);
            if (sourceFolder.Length == 0)
                return;
            folderSettings.LastSourceFolder = sourceFolder;
            List<string> sourceFiles = new List<string>(Directory.GetFiles(sourceFolder, "*" + Product.SourceExtension, SearchOption.AllDirectories));
            await ConvertFileSet(sourceFiles, sourceFolder);
        }

        private async void mnuConvertProject_Click(object? sender, RoutedEventArgs e)
        {
            List<FilePickerFileType> projectTypes = new List<FilePickerFileType> { new FilePickerFileType(ProductFileType.Source + " Project Files") { Patterns = new[] { "*" + ProductFileType.ProjectExtension } } };
            string projectFile = await FileDialogs.ShowOpenFileAsync("Select the Project to Convert", projectTypes, folderSettings.LastSourceProjectFolder, this);
            if (projectFile.Length > 0)
                await ConvertProject(projectFile, "");
        }

        // The project groups of the options, each a command that converts its projects; there is none without groups.
        private void mnuFile_SubmenuOpened(object? sender, RoutedEventArgs e)
        {
            mnuConvertProjectGroup.Items.Clear();
            foreach (string group in ConverterOptions.ProjectGroups)
            {
                MenuItem item = new MenuItem { Header = group };
                item.Click += async (s, args) =>
                {
                    foreach (FolderItem project in ConverterOptions.ProjectGroup(group))
                        await ConvertProject(project.SourceProject, project.TargetFolder);
                };
                mnuConvertProjectGroup.Items.Add(item);
            }
            mnuConvertProjectGroup.IsEnabled = mnuConvertProjectGroup.Items.Count > 0;
        }

        private async void mnuCompare_Click(object? sender, RoutedEventArgs e)
        {
            if (_lastOriginal.Length == 0)
            {
                _lastOriginal = await FileDialogs.ShowSelectFolderAsync("Select the Folder of the Original Files", folderSettings.LastSourceFolder, this);
                if (_lastOriginal.Length == 0)
                    return;
                _lastConverted = await FileDialogs.ShowSelectFolderAsync("Select the Folder of the Converted Files", folderSettings.LastTargetFolder, this);
            }
            if (_lastConverted.Length > 0)
                await compareHandling.compareProjectOrFolder(_lastOriginal, _lastConverted);
        }

        private async Task ConvertProject(string projectFile, string targetFolder)
        {
            string projectFolder = Path.GetDirectoryName(projectFile);
            folderSettings.LastSourceProjectFolder = projectFolder;
            file_utilities.GetAssemblyName(projectFile, out string assemblyName, out Encoding _);
            List<string> sourceFiles = new List<string>();
            project_utilities.GetAssemblyNameAndListAssignment(projectFolder, assemblyName, out _, sourceFiles, new List<string>(), out bool showError);
            if (showError)
            {
                await MainUI.show_message_box_static_async(this, project_utilities.noCsFilesFound);
                return;
            }
            if (await ConvertFileSet(sourceFiles, projectFolder, targetFolder))
                _lastOriginal = projectFile;
        }

        /// <summary>Converts the files under sourceRoot into the target folder (asked for when ""), mirroring their folders; false when nothing was converted.</summary>
        private async Task<bool> ConvertFileSet(List<string> sourceFiles, string sourceRoot, string targetFolder = "")
        {
            if (sourceFiles.Count == 0)
            {
                await MainUI.show_message_box_static_async(this, "There are no " + Product.SourceExtension + " files in " + sourceRoot + ".");
                return false;
            }
            if (targetFolder.Length == 0)
                targetFolder = await FileDialogs.ShowSelectFolderAsync("Select the Folder for the Converted Files", folderSettings.LastTargetFolder, this);
            if (targetFolder.Length == 0)
                return false;
            if (!TargetFolderValidation.IsValid(targetFolder, sourceRoot, out string message))
            {
                await MainUI.show_message_box_static_async(this, message);
                return false;
            }
            folderSettings.LastTargetFolder = targetFolder;
            await MainUI.showWaitForMetadataRefThreadDialog();
            AppCore.IsCancelled = false;
            FileSetConverter converter = new FileSetConverter(sourceFiles, sourceRoot, targetFolder, null, true);
            await new winWait("Converting the files of " + sourceRoot + "...", "", true, converter.Convert).ShowDialog(this);
            foreach (ConvertedFile file in converter.ConvertedFiles)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file.TargetPath));
                File.WriteAllText(file.TargetPath, file.Text);
            }
            _lastOriginal = sourceRoot;
            _lastConverted = targetFolder;
            await MainUI.show_message_box_static_async(this, converter.ConvertedFiles.Count + " files (" + converter.LineCount + " lines) were converted into " + targetFolder + ".");
            return converter.ConvertedFiles.Count > 0;
        }
    }
}
