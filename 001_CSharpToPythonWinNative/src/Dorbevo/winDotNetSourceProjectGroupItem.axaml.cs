/*
 * Creates a new project group or edits an existing one, holding project additions and removals in
 * memory and writing them to g_DotNetSourceProjectGroupContainer only when OK is clicked. An empty
 * starting name means a new group; a non-empty name loads that group's projects into the list box.
 * On OK, removals run against the old name first, then the group is renamed or created, then
 * additions are written under the final name. Callers read Result and NewName after the window
 * closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace Dorbevo
{
	internal partial class winDotNetSourceProjectGroupItem : Window, IDialogWindow
	{
		/// <summary>
		/// Stays Cancel unless cmdOK_Click finishes, so closing the window any other way reports
		/// Cancel.
		/// </summary>
		public WindowResult Result { get; private set; } = WindowResult.Cancel;

        /// <summary>
        /// Empty for a new group; otherwise the name used to load, delete from and rename the
        /// group.
        /// </summary>
        private readonly string _oldName = "";

		private string _newName = "";

		/// <summary>
		/// Maps each source project file to its target folder; the key stops the same file being
		/// added twice in one session.
		/// </summary>
		private readonly Dictionary<string, string> _projectsToAdd = new Dictionary<string, string>();

		/// <summary>
		/// Only gets projects loaded from the container; removing a project added in this session
		/// just drops it from _projectsToAdd.
		/// </summary>
		private readonly List<string> _projectsToDelete = new List<string>();

		public winDotNetSourceProjectGroupItem()
		{
			InitializeComponent();
		}

		public winDotNetSourceProjectGroupItem(string _p0) : this()
		{
			if (_p0.Length > 0)
			{
				this.Title = "Edit Project Group";
			}
			else
			{
				this.Title = "New Project Group";
			}
			_oldName = _p0;
			this.txtGroup.Text = _p0;
            this.txtGroup.SelectionStart = 0;

			// The helper class folder controls stay hidden in this dialog.
			this.lblCommonHelperClassFolder.IsVisible = false;
			this.txtCommonHelperClassFolder.IsVisible = false;
			this.cmdHelperClassFolder.IsVisible = false;

			if (_p0.Length > 0)
			{
				FillProjectListview();
			}

			// Nothing is selected at first; lsbProjects_SelectionChanged enables these buttons
			// when exactly one item is selected.
			this.cmdDelete.IsEnabled = false;
			this.cmdView.IsEnabled = false;
		}

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
			if (Design.IsDesignMode) return;
			g_ConversionHelper.RestoreWindowState(this);
			this.txtGroup.Focus();
        }

        protected override void OnClosing(WindowClosingEventArgs e)
        {
            base.OnClosing(e);
            g_ConversionHelper.SaveWindowState(this);
        }

        public string NewName
        {
            get { return _newName;}
        }

        private async void cmdOK_Click(object _p0, RoutedEventArgs e)
		{
			string _groupName = this.txtGroup.Text.Trim();
			if (_groupName.Length == 0)
			{
				await g_CommonUtility.ShowMessage(this, "Enter a name for this project group.");
				this.txtGroup.Focus();
				return;
			}

			// Keeping the original name passes this check, so a group can be edited without
			// renaming it. For example, with old name "A" and "A" still typed, GroupExists is true
			// but the names match.
			if (g_DotNetSourceProjectGroupContainer.GroupExists(_groupName) && _groupName != _oldName)
			{
				await g_CommonUtility.ShowMessage(this, "There is already a group with this name.");
				this.txtGroup.Focus();
				return;
			}

			// Removals use _oldName because the rename below has not happened yet. For a new group
			// this list stays empty, since every listed item was added in this session.
			foreach (string _projectName in _projectsToDelete)
			{
				g_DotNetSourceProjectGroupContainer.DeleteProject(_oldName, _projectName);
			}

			if (_oldName.Length > 0)
			{
				if (_groupName != _oldName)
				{
					g_DotNetSourceProjectGroupContainer.RenameGroup(_oldName, _groupName);
				}
			}
			else
			{
				g_DotNetSourceProjectGroupContainer.AddGroup(_groupName);
			}

			// Additions use _groupName, so they go to the renamed or newly created group.
			foreach (string _projectName in _projectsToAdd.Keys)
			{
				g_DotNetSourceProjectGroupContainer.AddProject(_groupName, _projectName, _projectsToAdd[_projectName]);
			}

			_newName = _groupName;

			this.Result = WindowResult.OK;
			this.Close();
		}

		private void cmdCancel_Click(object _p0, RoutedEventArgs e)
		{
			this.Close();
		}

		private async void cmdAdd_Click(object _p0, RoutedEventArgs e)
		{
			winDotNetSourceProjectGroupAddProject _addNewForm = new winDotNetSourceProjectGroupAddProject(_oldName);
			await _addNewForm.ShowDialog(this);

			if (_addNewForm.Result == WindowResult.OK)
			{
				string _sourceProjectFile = _addNewForm.SourceProjectFile;
				string _targetFolder = _addNewForm.TargetFolder;

				// A file that was already added in this session is ignored without a message.
				if (!_projectsToAdd.ContainsKey(_sourceProjectFile))
				{
					_projectsToAdd.Add(_sourceProjectFile, _targetFolder);

					ListBoxItem _listBoxItem = new ListBoxItem();
					_listBoxItem.Content = _sourceProjectFile;
					_listBoxItem.Tag = _targetFolder;

					this.lsbProjects.Items.Add(_listBoxItem);
				}
			}
		}

		private async void cmdView_Click(object _p0, RoutedEventArgs e)
		{
			await ViewDetail();
		}

		private async void lsbProjects_DoubleTapped(object _p0, TappedEventArgs e)
		{
			await ViewDetail();
		}

		/// <summary>
		/// Shared by the View button and double-click. It opens the add-project dialog read-only
		/// style with the stored values and ignores its result.
		/// </summary>
		private async Task ViewDetail()
		{
			if (lsbProjects.SelectedItem == null)
			{
				return;
			}

			// Content holds the source project file and Tag holds the target folder, as set in
			// FillProjectListview and cmdAdd_Click.
			string _sourceProjectFile = ((ListBoxItem)lsbProjects.SelectedItem!).Content!.ToString()!;
			string _targetFolder = ((ListBoxItem)lsbProjects.SelectedItem!).Tag!.ToString()!;

			winDotNetSourceProjectGroupAddProject _addNewForm = new winDotNetSourceProjectGroupAddProject(_sourceProjectFile, _targetFolder);
			await _addNewForm.ShowDialog(this);
		}

		private async void cmdDelete_Click(object _p0, RoutedEventArgs e)
		{
			if (lsbProjects.SelectedItems!.Count == 1)
			{
				string _sourceProjectFile = ((ListBoxItem)lsbProjects.SelectedItem!).Content!.ToString()!;

				// A file added in this session is just removed from _projectsToAdd. A file loaded
				// from the container is recorded for deletion once.
				if (!_projectsToAdd.Remove(_sourceProjectFile) && !_projectsToDelete.Contains(_sourceProjectFile))
				{
					_projectsToDelete.Add(_sourceProjectFile);
				}

				this.lsbProjects.Items.RemoveAt(lsbProjects.SelectedIndex);

				this.cmdDelete.IsEnabled = false;
				this.cmdView.IsEnabled = false;
			}
			else
			{
				await g_CommonUtility.ShowMessage(this, "Select a project to delete.");
				this.lsbProjects.Focus();
			}
		}

		private async void cmdHelperClassFolder_Click(object _p0, RoutedEventArgs e)
		{
            string _startingPath = "";
			string _path = this.txtCommonHelperClassFolder.Text.Trim();
			// The start folder is the typed path if it exists, otherwise the last used folder,
			// otherwise empty.
			if (_path.Length > 0 && Directory.Exists(_path))
			{
                _startingPath = _path;
			}
			else if (g_DataCache.LastFolder.Length > 0 && Directory.Exists(g_DataCache.LastFolder))
			{
                _startingPath = g_DataCache.LastFolder;
			}

			string _result = await g_FolderDialog.SelectFolder("Select the Target Folder for the Helper Class Files", _startingPath, this);
			// An empty result means no folder was chosen, so the text box keeps its value.
			if (_result.Length > 0)
			{
				this.txtCommonHelperClassFolder.Text = _result;
			}
		}

		private void FillProjectListview()
		{
			this.lsbProjects.Items.Clear();

			var _projects = g_DotNetSourceProjectGroupContainer.GetProjects(_oldName);
			// GetProjects can return null, and then the list stays empty.
			if (_projects != null)
			{
				for (int k = 0; k < _projects.Count; k++)
				{
					ListBoxItem _listBoxItem = new ListBoxItem();
					_listBoxItem.Content = _projects[k].SourceProjectName;
					_listBoxItem.Tag = _projects[k].TargetFolder;

					this.lsbProjects.Items.Add(_listBoxItem);
				}
			}
		}

		private void lsbProjects_SelectionChanged(object _p0, SelectionChangedEventArgs e)
		{
			this.cmdDelete.IsEnabled = lsbProjects.SelectedItems!.Count == 1;
			this.cmdView.IsEnabled = lsbProjects.SelectedItems!.Count == 1;
		}

		public async void cmdHelp_Click(object _p0, RoutedEventArgs e)
		{
			// Uses the window title, so the help shows "New Project Group" or "Edit Project
			// Group".
			winHelp _helpForm = new winHelp(this.Title!, g_DotNetSourceProjectGroupContainer.g_ProjectGroupHelpMsg);
			await _helpForm.ShowDialog(this);
		}
	}
}
