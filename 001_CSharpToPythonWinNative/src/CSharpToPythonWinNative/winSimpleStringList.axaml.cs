/*
 * Edits a list of strings handed in by SimpleStringListParameters, which also gives the labels and
 * the save callback. Add trims the entry and refuses an empty or an already listed item with a
 * message. OK collects the items in display order and passes them to the callback; Cancel closes
 * without calling it.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Dorbevo
{
    // A list of strings of the options (assumed namespaces, ignored assemblies) with Add and Delete; OK stores it.
    internal partial class winSimpleStringList : Window
    {
        /// <summary>
        /// Supplied by the caller and called only by OK, so a cancelled dialog leaves the caller's
        /// list unchanged.
        /// </summary>
        private readonly Action<List<string>> _save;

        public winSimpleStringList()
        {
            InitializeComponent();
        }

        public winSimpleStringList(SimpleStringListParameters parameters) : this()
        {
            Title = parameters.Title;
            lblInfo.Text = parameters.Info;
            lblList.Content = parameters.ListLabel;
            lblItem.Content = parameters.ItemLabel;
            ToolTip.SetTip(cmdAdd, parameters.AddTitle);
            foreach (string item in parameters.Items)
                lsbItems.Items.Add(item);
            _save = parameters.Save;
            // Delete stays disabled until an item is selected; lsbItems_SelectionChanged keeps it
            // in step.
            cmdDelete.IsEnabled = false;
        }

        private async void cmdAdd_Click(object? sender, RoutedEventArgs e)
        {
            // Entries are trimmed, so "  System " is added as "System" and a blank entry counts as
            // empty.
            string item = (txtItem.Text ?? "").Trim();
            if (item.Length == 0)
            {
                await MainUI.show_message_box_static_async(this, "Enter the " + lblItem.Content?.ToString()?.ToLowerInvariant() + " to add.");
            }
            else if (lsbItems.Items.Contains(item))
            {
                // Contains compares strings exactly, so "System" and "system" are both accepted.
                await MainUI.show_message_box_static_async(this, item + " is already in the list.");
            }
            else
            {
                lsbItems.Items.Add(item);
                txtItem.Text = "";
            }
            // The text box gets the focus back in every case, ready for the next entry.
            txtItem.Focus();
        }

        private void cmdDelete_Click(object? sender, RoutedEventArgs e)
        {
            if (lsbItems.SelectedIndex > -1)
                lsbItems.Items.RemoveAt(lsbItems.SelectedIndex);
        }

        private void lsbItems_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            cmdDelete.IsEnabled = lsbItems.SelectedIndex > -1;
        }

        private void cmdOK_Click(object? sender, RoutedEventArgs e)
        {
            List<string> items = new List<string>();
            // Every item was added as a string, by the constructor or Add.
            foreach (object item in lsbItems.Items)
                items.Add((string)item);
            _save(items);
            Close();
        }

        private void cmdCancel_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
