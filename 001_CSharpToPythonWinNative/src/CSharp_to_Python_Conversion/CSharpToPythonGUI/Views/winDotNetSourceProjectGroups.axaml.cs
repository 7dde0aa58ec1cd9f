/*
 * Shows the project group names from winDotNetSource.ProjectGroups in a sorted list and lets the
 * user add, rename or delete groups. Adding and editing open the group item dialog, and deleting
 * goes through winDotNetSource. After each change the list is rebuilt from the shared collection
 * and _changed is set. Closing reports OK only if something changed, and Cancel otherwise.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;


namespace Dorbevo;

internal partial class winDotNetSourceProjectGroups : Window, IDialogOutcomeWindow
{
    public winDotNetSourceProjectGroups()
    {
        InitializeComponent();

        // In the designer preview, returning here skips the title and the list load.
        if (Design.IsDesignMode)
        {
            return;
        }

        Title = "Project Conversion Groups";

        FillGroupsList();
    }

    /// <summary>
    /// Stays Cancel unless cmdClose_Click finds _changed set.
    /// </summary>
    public DialogOutcome DialogOutcome { get; private set; } = DialogOutcome.Cancel;

    private bool _changed;
    public async void cmdHelp_Click(object? _p0, RoutedEventArgs e)
    {
        Window inst = new winHelp(Title, winDotNetSource.ProjectGroupsHelpTopic);
        await inst.ShowDialog(this);
    }

    private void cmdClose_Click(object? _p0, RoutedEventArgs e)
    {
        if (_changed)
        {
            DialogOutcome = DialogOutcome.OK;
        }

        Close();
    }

    private void FillGroupsList()
    {
        lsbGroups.Items.Clear();

        // Sorting a copy leaves the order of the shared ProjectGroups collection unchanged.
        var sortedProjectGroups = new List<string>(winDotNetSource.ProjectGroups);
        sortedProjectGroups.Sort();

        foreach (var __item in sortedProjectGroups)
        {
            lsbGroups.Items.Add(__item);
        }

        // Each refill starts with edit and delete disabled until a single item is selected.
        EnableEditAndDeleteButtons(false);
    }

    /// <summary>
    /// Returns an empty string when nothing is selected, and callers treat length 0 as no
    /// selection.
    /// </summary>
    private string CurrentGroup =>
        lsbGroups.SelectedIndex > -1 ? lsbGroups.SelectedItem.ToString().Trim() : "";

    private async void cmdAdd_Click(object? _p0, RoutedEventArgs e)
    {
        // An empty name makes the item dialog create a new group.
        var inst = new winDotNetSourceProjectGroupItem("");
        await inst.ShowDialog(this);

        if (inst.DialogOutcome == DialogOutcome.OK)
        {
            FillGroupsList();
            _changed = true;
        }
    }

    private async void cmdEdit_Click(object? _p0, RoutedEventArgs e)
    {
        await EditGroup();
    }

    private async void lsbGroups_DoubleTapped(object? _p0, TappedEventArgs e)
    {
        await EditGroup();
    }


    private async Task EditGroup()
    {
        var oldName = CurrentGroup;

        if (oldName.Length > 0)
        {
            var inst = new winDotNetSourceProjectGroupItem(oldName);
            await inst.ShowDialog(this);

            // Pressing OK without changing the name, for example "Core" kept as "Core", leaves
            // _changed false and skips the refresh.
            if (inst.DialogOutcome == DialogOutcome.OK && inst.NewName != oldName)
            {
                FillGroupsList();
                _changed = true;
            }
        }
    }

    private async void cmdDelete_Click(object? _p0, RoutedEventArgs e)
    {
        var projectGroup = CurrentGroup;

        if (projectGroup.Length > 0)
        {
            // Only groups that still contain projects ask for confirmation. Empty groups are
            // deleted at once.
            if (winDotNetSource.GroupHasProjects(projectGroup))
            {
                var response = await MessageBoxAsync.ConfirmAsync(this, "There are projects in the " + projectGroup + " group. Are you sure you want to delete this group?");
                if (!response)
                {
                    return;
                }
            }

            winDotNetSource.DeleteProjectGroup(projectGroup);

            _changed = true;
            FillGroupsList();
        }
    }

    private void lsbGroups_SelectionChanged(object? _p0, SelectionChangedEventArgs e)
    {
        // With no selection or several selected items, both buttons are disabled, because edit and
        // delete act on the single CurrentGroup.
        EnableEditAndDeleteButtons(lsbGroups.SelectedItems.Count == 1);
    }

    private void EnableEditAndDeleteButtons(bool _p0)
    {
        cmdDelete.IsEnabled = _p0;
        cmdEdit.IsEnabled = _p0;
    }
}
