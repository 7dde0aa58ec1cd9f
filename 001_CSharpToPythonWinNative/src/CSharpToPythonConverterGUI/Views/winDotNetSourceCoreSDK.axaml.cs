/*
 * A modal window that collects a name and a folder for a new .NET Core SDK entry, offering the
 * subfolders of SdkFrameworkFolders.UserSdkSharedFolder as folder choices. The list-taking
 * constructor fills the folder combo and keeps the caller's existing names for duplicate checks.
 * OK checks the name, duplicates, the selection and the folder text in that order, stopping at the
 * first failure with a message and refocusing the field. On success it stores both values, sets
 * WindowResult to OK and closes.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using System;
using System.Collections.Generic;

namespace Dorbevo
{
    partial class winDotNetSourceCoreSDK : Window, IDialogWindow
    {

        private string _newSDKName;
        private string _newSDKFolder;
        private readonly List<string> _existingSDKNames;

        /// <summary>
        /// Starts as Cancel, so any close other than a successful OK reports Cancel.
        /// </summary>
        public WindowResult WindowResult { get; private set; } = WindowResult.Cancel;

        public winDotNetSourceCoreSDK()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before they are filled; an
        /// empty UserSdkSharedFolder leaves the combo empty.
        /// </summary>
        public winDotNetSourceCoreSDK(List<string> existingSDKNames) : this()
        {
            lblSDKFolder.Content = "SDK folder (in Program Files\\dotnet\\shared)";

            if (SdkFrameworkFolders.UserSdkSharedFolder.Length > 0)
            {
                foreach (var folder in System.IO.Directory.GetDirectories(SdkFrameworkFolders.UserSdkSharedFolder))
                {
                    cboSDKFolders.Items.Add(folder);
                }
            }

            // Holds the caller's list by reference, so later changes to it affect the duplicate
            // check.
            _existingSDKNames = existingSDKNames;

        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            txtSDKName.Focus();
        }

        public string NewSDKName
        {
            get
            {
                return _newSDKName;
            }
        }

        public string NewSDKFolder
        {
            get
            {
                return _newSDKFolder;
            }
        }

        private void cmdCancel_Click(Object sender, RoutedEventArgs e)
        {
            // Cancel blanks the outputs to empty strings, while closing the window another way
            // leaves them null.
            _newSDKName = "";
            _newSDKFolder = "";
            Close();
        }

        private async void cmdOK_Click(Object sender, RoutedEventArgs e)
        {
            var _SDKName = txtSDKName.Text.Trim();

            if (_SDKName.Length == 0)
            {
                await DesktopDialogs._g2603(this, "You have not entered a .NET Core SDK name.");
                txtSDKName.Focus();
                return;
            }

            // List Contains compares the trimmed name case-sensitively, so "Net6" passes when
            // "net6" exists.
            if (_existingSDKNames.Contains(_SDKName))
            {
                await DesktopDialogs._g2603(this, "You already have a .NET Core SDK with this name.");
                txtSDKName.Focus();
                return;
            }

            if (cboSDKFolders.SelectedValue == null)
            {
                await DesktopDialogs._g2603(this, "You have not selected an SDK folder.");
                cboSDKFolders.Focus();
                return;
            }

            string _SDKFolder = cboSDKFolders.SelectedValue.ToString();

            if (_SDKFolder.Length == 0)
            {
                await DesktopDialogs._g2603(this, "You have not entered a .NET Core SDK folder.");
                cboSDKFolders.Focus();
                return;
            }

            // set the output values
            _newSDKName = _SDKName;
            _newSDKFolder = _SDKFolder;
            // Set before Close so the caller sees OK once the window has closed.
            WindowResult = WindowResult.OK;

            Close();
        }

    }

}
