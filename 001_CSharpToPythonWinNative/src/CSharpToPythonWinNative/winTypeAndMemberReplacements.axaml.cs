/*
 * Edits the type replacements held in ConverterOptions, each one a list item whose Tag is an
 * editable entry. Member replacements stay keyed by the name a type had when the dialog opened. On
 * OK they are moved under the type's edited name, or dropped if the type was deleted. Text box
 * edits reach the entry only through StoreCurrent, which runs before the selection changes and on
 * OK. OK checks every entry and stores nothing until all pass.
 */
using System;
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Interactivity;
using CSharpToPythonLogic;

namespace Dorbevo
{
    // The type replacements of the options: a list, and the original and replacement type of the one selected. The
    // member replacements of a type stay with it when it is renamed and go when it is deleted; OK stores both.
    internal partial class winTypeAndMemberReplacements : Window
    {
        // One type replacement as edited: Tag of its list item.
        private sealed class TypeReplacementEntry
        {
            /// <summary>
            /// The type name when loaded, and the key of its member replacements. Added entries
            /// keep it empty; renaming Foo to Bar still finds Foo's members.
            /// </summary>
            public string LoadedName = "";
            public string Original = "";
            public string Replacement = "";
        }

        /// <summary>
        /// Read once when the dialog opens and looked up by loaded name. The dialog never edits the
        /// lists, only the key they are stored under on OK.
        /// </summary>
        private readonly Dictionary<string, List<MemberReplacement>> _memberReplacements;
        /// <summary>
        /// The entry shown in the text boxes, or null when nothing is selected.
        /// </summary>
        private TypeReplacementEntry _current;

        public winTypeAndMemberReplacements()
        {
            InitializeComponent();
            // In the designer preview, no options are read and the list stays empty.
            if (Design.IsDesignMode)
                return;
            Title = OptionCategories.TypeAndMemberReplacements;
            _memberReplacements = ConverterOptions.CopyMemberReplacements;
            foreach (KeyValuePair<string, string> type in ConverterOptions.TypeReplacements)
                lsbTypes.Items.Add(NewItem(new TypeReplacementEntry { LoadedName = type.Key, Original = type.Key, Replacement = type.Value }));
            // Nothing is selected at first, so the editor and Delete start disabled.
            ShowEntry(null);
        }

        private static ListBoxItem NewItem(TypeReplacementEntry entry) => new ListBoxItem { Content = ItemText(entry), Tag = entry };

        private static string ItemText(TypeReplacementEntry entry) => entry.Original + "  ->  " + entry.Replacement;

        private void ShowEntry(TypeReplacementEntry entry)
        {
            _current = entry;
            pnlEditor.IsEnabled = entry != null;
            cmdDelete.IsEnabled = entry != null;
            txtOriginalType.Text = entry?.Original ?? "";
            txtReplacementType.Text = entry?.Replacement ?? "";
            // The member count is looked up by loaded name, so a renamed type still shows its kept
            // members.
            int memberCount = entry != null && _memberReplacements.TryGetValue(entry.LoadedName, out List<MemberReplacement> members) ? members.Count : 0;
            lblMembers.Text = memberCount > 0 ? memberCount + " member replacement(s) of this type are kept with it." : "";
        }

        private void StoreCurrent()
        {
            if (_current == null)
                return;
            _current.Original = (txtOriginalType.Text ?? "").Trim();
            _current.Replacement = (txtReplacementType.Text ?? "").Trim();
            // Finds the list item by the entry reference in its Tag and refreshes its text, such
            // as "Foo  ->  Bar".
            foreach (ListBoxItem item in lsbTypes.Items)
            {
                if (item.Tag == _current)
                    item.Content = ItemText(_current);
            }
        }

        private void lsbTypes_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged runs after the selection has moved while _current is still the old
            // entry, so the old edits are saved before the new entry's text replaces them.
            StoreCurrent();
            ShowEntry((lsbTypes.SelectedItem as ListBoxItem)?.Tag as TypeReplacementEntry);
        }

        private void cmdAdd_Click(object? sender, RoutedEventArgs e)
        {
            ListBoxItem item = NewItem(new TypeReplacementEntry());
            lsbTypes.Items.Add(item);
            // Selecting the new item raises SelectionChanged, which stores the previous entry and
            // shows the empty new one.
            lsbTypes.SelectedItem = item;
            txtOriginalType.Focus();
        }

        private void cmdDelete_Click(object? sender, RoutedEventArgs e)
        {
            if (lsbTypes.SelectedIndex < 0)
                return;
            // Clearing _current first means the SelectionChanged raised by the removal does not
            // write the editor text into the deleted entry.
            _current = null;
            lsbTypes.Items.RemoveAt(lsbTypes.SelectedIndex);
        }

        private async void cmdOK_Click(object? sender, RoutedEventArgs e)
        {
            StoreCurrent();
            Dictionary<string, string> types = new Dictionary<string, string>();
            Dictionary<string, List<MemberReplacement>> members = new Dictionary<string, List<MemberReplacement>>();
            foreach (ListBoxItem item in lsbTypes.Items)
            {
                TypeReplacementEntry entry = (TypeReplacementEntry)item.Tag;
                // The first empty or duplicate original name stops OK. The duplicate check is
                // case-sensitive, so "Foo" and "foo" are both accepted.
                string problem = entry.Original.Length == 0 || entry.Replacement.Length == 0 ? "Enter the original and the replacement type, or delete the replacement."
                    : types.ContainsKey(entry.Original) ? entry.Original + " is replaced twice." : "";
                if (problem.Length > 0)
                {
                    // Selecting the item with the problem stores the current entry and shows this
                    // one, so the message points at the text to correct.
                    lsbTypes.SelectedItem = item;
                    await MainUI.show_message_box_static_async(this, problem);
                    txtOriginalType.Focus();
                    return;
                }
                types.Add(entry.Original, entry.Replacement);
                // Moves the member list from the loaded name to the edited name; an entry with
                // none, or a new entry, adds nothing.
                if (_memberReplacements.TryGetValue(entry.LoadedName, out List<MemberReplacement> typeMembers))
                    members.Add(entry.Original, typeMembers);
            }
            // Written only after every entry has passed, so a failed check leaves both stored maps
            // unchanged.
            ConverterOptions.SetTypeReplacements(types);
            ConverterOptions.SetMemberReplacements(members);
            Close();
        }

        private void cmdCancel_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
