/*
 * An Avalonia dialog that lets the user choose which assemblies of one SDK are examined when
 * converting snippets and folders. The constructor builds a view model from the SDK and binds it
 * to the grid. The Select All and Select None buttons set each assembly's flag directly. OK writes
 * the chosen names back into the SDK and reports OK; any other close leaves the SDK untouched.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using AvaloniaMVVM.ViewModels;

namespace Dorbevo
    {
    internal partial class winDotNetSourceSelectAssemblies : Window, IDialogResultWindow
        {
        public winDotNetSourceSelectAssemblies()
            {
            InitializeComponent(true);
            }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the labels and grid
        /// below are used.
        /// </summary>
        public winDotNetSourceSelectAssemblies(string sdkName, DotNetSdk dotNetCoreSDK) : this()
            {
            _dotNetCoreSDK = dotNetCoreSDK;
            Title = ".NET Assemblies in " + sdkName;
            lblAssemblies.Content = ".NET assemblies to examine during conversion of snippets and folders";
            // The CoreLib note is shown only for this SDK name; for any other name the label is
            // hidden.
            if (sdkName == "Microsoft.NET.Sdk")
                lblAlwaysIncluded.Content = "Note: The System.Private.CoreLib assembly is always examined";
            else
                lblAlwaysIncluded.IsVisible = false;
            _viewModel = new SnippetAndFolderDotNetCoreSelectedAssembliesViewModel(dotNetCoreSDK);
            grdAssemblies.DataContext = _viewModel;
            }

        protected override void OnOpened(System.EventArgs e)
            {
            base.OnOpened(e);
            }

        /// <summary>
        /// Starts as Cancel so closing by any path other than OK reports Cancel.
        /// </summary>
        public DialogResultType DialogResult { get; private set; }
         = DialogResultType.Cancel;

        public void cmdOK_Click(object sender, RoutedEventArgs e)
            {
            // Clearing first makes OK replace the previous selection rather than append to it;
            // selecting nothing leaves an empty list.
            _dotNetCoreSDK.SelectedAssemblies.Clear();
            foreach (NETAssembly assembly in _viewModel._assemblies)
                {
                if (assembly._selected)
                    _dotNetCoreSDK.SelectedAssemblies.Add(assembly._name);
                }

            DialogResult = DialogResultType.OK;
            Close();
            }

        public void cmdCancel_Click(object sender, RoutedEventArgs e)
            {
            Close();
            }

        private void cmdAssembliesSelectAll_Click(object sender, RoutedEventArgs e)
            {
            foreach (NETAssembly assembly in _viewModel._assemblies)
                assembly._selected = true;
            // The flags were assigned as plain fields, so the grid is unbound and rebound to make
            // it re-read them.
            grdAssemblies.DataContext = null;
            grdAssemblies.DataContext = _viewModel;
            }

        private void cmdAssembliesSelectNone_Click(object sender, RoutedEventArgs e)
            {
            foreach (NETAssembly assembly in _viewModel._assemblies)
                assembly._selected = false;
            grdAssemblies.DataContext = null;
            grdAssemblies.DataContext = _viewModel;
            }

        /// <summary>
        /// Its SelectedAssemblies list is overwritten only when OK is clicked.
        /// </summary>
        private readonly DotNetSdk _dotNetCoreSDK;
        private readonly SnippetAndFolderDotNetCoreSelectedAssembliesViewModel _viewModel;
        }
    }
