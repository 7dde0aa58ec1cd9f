/*
 * A dialog that either collects a source project file and a target folder to add to a project
 * group, or, through the two-string constructor, shows an existing pair read-only. The field
 * labels are worded from the ConversionOptions source and target language flags. OK checks the
 * typed source path and the target folder, stores both for the SourceProjectFile and TargetFolder
 * properties, sets DialogResult to OK and closes. The browse buttons open file or folder pickers,
 * starting from the text boxes or FolderHistory, and record each picked location back in
 * FolderHistory.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
namespace Dorbevo
{
    using Avalonia.Platform.Storage;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CSharpToPythonLogic;

    internal partial class winDotNetSourceProjectGroupAddProject : Window, IDialogWindow
    {

        /// <summary>
        /// The group the new project would join; it stays empty in the parameterless and view
        /// constructors, which makes cmdOK_Click skip the already-in-group check.
        /// </summary>
        private readonly string? _projectGroup = "";
        /// <summary>
        /// Set only after every check in cmdOK_Click passes; stays empty when the dialog is closed
        /// any other way, so callers should read DialogResult first.
        /// </summary>
        private string? _newSourceProjectFile = "";
        private string? _newTargetFolder = "";

        /// <summary>
        /// Starts as Cancel, so closing by Cancel, the window's close box or in view mode reports
        /// Cancel; only a fully validated OK changes it.
        /// </summary>
        public MessageBoxResult DialogResult { get; private set; } = MessageBoxResult.Cancel;

        public winDotNetSourceProjectGroupAddProject()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add mode: the boxes and both browse buttons stay editable. Chaining to the parameterless
        /// constructor builds the controls before SetLabelsText writes to them.
        /// </summary>
        public winDotNetSourceProjectGroupAddProject(string? projectGroup) : this()
        {
            Title = "Add Group Project";
            SetLabelsText();
            _projectGroup = projectGroup;
        }

        // Constructor for when this form is displayed to just show the details of one project group project
        public winDotNetSourceProjectGroupAddProject(string sourceProjectFile, string? targetFolder) : this()
        {
            Title = "View Group Project";
            SetLabelsText();

            txtSourceProjectFile.IsReadOnly = true;
            txtSourceProjectFile.Text = sourceProjectFile;

            txtTargetProjectDirectory.IsReadOnly = true;
            txtTargetProjectDirectory.Text = targetFolder;

            // With OK hidden, the relabelled Cancel button is the only way out, so DialogResult
            // stays Cancel in view mode.
            cmdOK.IsVisible = false;
            cmdCancel.Content = "Close";
            cmdSourceProjectFile.IsVisible = false;
            cmdTargetDirectory.IsVisible = false;
        }

        private void SetLabelsText()
        {
            // If no flag matches, the label keeps its designed text; only VB and C# are handled
            // for the source.
            if (ConversionOptions.SourceIsVB)
                lblSourceProject.Content = "_Original VB project file";
            else if (ConversionOptions.SourceIsCSharp)
                lblSourceProject.Content = "_Original C# project file";

            if (ConversionOptions.TargetIsVB)
                lblTargetProjects.Content = "_Converted VB project folder";
            else if (ConversionOptions.TargetIsCSharp)
                lblTargetProjects.Content = "_Converted C# project folder";
            else if (ConversionOptions.TargetIsCpp)
                lblTargetProjects.Content = "_Converted C++ file folder";
            else if (ConversionOptions.TargetIsJava)
                lblTargetProjects.Content = "_Converted Java file folder";
            else if (ConversionOptions.TargetIsPython)
                lblTargetProjects.Content = "_Converted Python file folder";
        }

        protected override void OnOpened(System.EventArgs e)
        {
            base.OnOpened(e);

            // This doesn't work in the constructor. focus has been lost by then.

            if (Design.IsDesignMode)
                return;

            txtSourceProjectFile.Focus();
        }

        public string? SourceProjectFile
        {
            get { return _newSourceProjectFile; }
        }

        public string? TargetFolder
        {
            get { return _newTargetFolder; }
        }

        /// <summary>
        /// Each failed check shows a message, moves focus to the offending box and returns, leaving
        /// the window open and DialogResult at Cancel.
        /// </summary>
        async void cmdOK_Click(object? sender, RoutedEventArgs e)
        {
            // Validate

            // must have Source project
            string? sourceProjectFile = txtSourceProjectFile.Text.Trim();
            // The text is trimmed first, so input made only of whitespace counts as empty.
            if (sourceProjectFile.Length == 0)
            {
                await MessageDialog.ShowAsync(this, "Select a source project.");
                txtSourceProjectFile.Focus();
                return;
            }

            // must be for a new project in the group
            if (_projectGroup.Length > 0 && ProjectGroups.ContainsSourceProject(_projectGroup, sourceProjectFile))
            {
                await MessageDialog.ShowAsync(this, "This source project is already in the project group " + _projectGroup + ".");
                txtSourceProjectFile.Focus();
                return;
            }

            // file must exist
            if (!System.IO.File.Exists(sourceProjectFile))
            {
                await MessageDialog.ShowAsync(this, "The source project specified does not exist.");
                txtSourceProjectFile.Focus();
                return;
            }

            // must not be same target as another project group member ie target folder must be unique
            string sourceProjectDirectory = System.IO.Path.GetDirectoryName(sourceProjectFile)!;
            // The remaining target folder rules are in TargetFolderValidation.IsValid, which also
            // gets the source project's directory; its message is shown unchanged.
            string? newTargetFolder = txtTargetProjectDirectory.Text.Trim();
            if (!TargetFolderValidation.IsValid(newTargetFolder, sourceProjectDirectory, out string? message))
            {
                await MessageDialog.ShowAsync(this, message);
                txtTargetProjectDirectory.Focus();
                return;
            }

            // The results are copied only here, after every check has passed, so the properties
            // never hold a rejected entry.
            _newSourceProjectFile = sourceProjectFile;
            _newTargetFolder = newTargetFolder;

            DialogResult = MessageBoxResult.OK;
            Close();
        }

        void cmdCancel_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }

        // Launch Open File dialog
        async void cmdSourceProjectFile_Click(object? sender, RoutedEventArgs e)
        {
            // starting folder
            // this needs to be the source root or target root, not the current project
            string? startingFolder;
            // Picks the picker's starting folder. Text naming an existing file gives "", and text
            // naming an existing folder starts there. Otherwise the last source project folder is
            // used, then the source root, then "". For example, an empty box with an existing
            // LastSourceProjectFolder starts in that folder.
            string existingFile = txtSourceProjectFile.Text.Trim();
            if (existingFile.Length > 0 && System.IO.File.Exists(existingFile))
                startingFolder = "";
            else if (existingFile.Length > 0 && System.IO.Directory.Exists(existingFile))
                startingFolder = existingFile;
            else if (FolderHistory.LastSourceProjectFolder.Length > 0 && System.IO.Directory.Exists(FolderHistory.LastSourceProjectFolder))
                startingFolder = FolderHistory.LastSourceProjectFolder;
            else if (FolderHistory.SourceRootFolder.Length > 0 && System.IO.Directory.Exists(FolderHistory.SourceRootFolder))
                startingFolder = FolderHistory.SourceRootFolder;
            else
                startingFolder = "";

            // File filter
            var projectFileTypes = new List<FilePickerFileType>();
            // Splitting on ';' gives two patterns, such as "*.vbproj" and "*.vb*proj"; the second
            // also matches other extensions that begin with vb and end in proj.
            string vbExtensions = "*.vbproj" + ";" + "*.vb*proj";
            string csExtensions = "*.csproj" + ";" + "*.cs*proj";
            // Any source that is not VB gets the C# filter and the C# title.
            if (ConversionOptions.SourceIsVB)
            {
                projectFileTypes.Add(new FilePickerFileType("VB Project Files") { Patterns = vbExtensions.Split(';') });
            }
            else // C#
            {
                projectFileTypes.Add(new FilePickerFileType("C# Project Files") { Patterns = csExtensions.Split(';') });
            }

            string openFileTitle;
            if (ConversionOptions.SourceIsVB)
                openFileTitle = "Select the VB Project File";
            else
                openFileTitle = "Select the C# Project File";

            string filename = await FileDialogs.ShowOpenFileAsync(openFileTitle, projectFileTypes, startingFolder, this);
            // An empty result leaves the box and the folder history unchanged.
            if (filename.Length > 0)
            {
                txtSourceProjectFile.Text = filename;
                // Remembering this folder lets the next browse start here when the box holds no
                // existing path.
                FolderHistory.LastSourceProjectFolder = System.IO.Path.GetDirectoryName(filename)!;
            }
        }

        // Launch folder selection dialog
        async void cmdTargetDirectory_Click(object? sender, RoutedEventArgs e)
        {
            // starting folder
            string? projectDirectory = "";
            // The picker starts in the typed folder if it exists, else in the last target folder
            // if that exists, else "".
            if (System.IO.Directory.Exists(txtTargetProjectDirectory.Text.Trim()))
                projectDirectory = txtTargetProjectDirectory.Text.Trim();
            else if (FolderHistory.LastTargetFolder.Length > 0 && System.IO.Directory.Exists(FolderHistory.LastTargetFolder))
                projectDirectory = FolderHistory.LastTargetFolder;

            string dir = await FileDialogs.ShowSelectFolderAsync("Select the Location for the Converted Project", projectDirectory, this);
            if (dir.Length > 0)
            {
                txtTargetProjectDirectory.Text = dir;
                // Recorded here so that a later browse can start from this folder.
                FolderHistory.LastTargetFolder = dir;
            }
        }
    }
}
