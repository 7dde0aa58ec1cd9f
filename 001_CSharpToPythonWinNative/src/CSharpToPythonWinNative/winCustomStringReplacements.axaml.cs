/*
 * Edits the options' string replacements in a list box, with an editor panel for the selected one.
 * The window works on field-by-field copies of the replacements, each kept as the Tag of its list
 * item. Changing the selection or pressing OK first writes the editor fields back into the
 * replacement being shown. OK then stores the whole list in ConverterOptions unless some entry has
 * empty find text. Cancel closes without storing, so the options keep their own replacements.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Interactivity;
using CSharpToPythonLogic;

namespace Dorbevo
{
    // The string replacements of the options: a list, and the fields of the one selected; OK stores the list.
    internal partial class winCustomStringReplacements : Window
    {
        /// <summary>
        /// The replacement the editor shows and StoreCurrent writes to; null when none is selected,
        /// which disables the editor and the Delete button.
        /// </summary>
        private StringReplacement _current;

        public winCustomStringReplacements()
        {
            InitializeComponent();
            // In the designer the window stays empty and never reads the options.
            if (Design.IsDesignMode)
                return;
            Title = OptionCategories.CustomStringReplacements;
            foreach (StringReplacement r in ConverterOptions.StringReplacements)
                lsbReplacements.Items.Add(NewItem(new StringReplacement(r._find, r._replace, r._active, r._postConversion, r._matchCase, r._matchWholeWord, r._matchInComments, r._matchInStringLiterals, r._regex)));
            ShowReplacement(null);
        }

        private static ListBoxItem NewItem(StringReplacement replacement) => new ListBoxItem { Content = ItemText(replacement), Tag = replacement };

        /// <summary>
        /// Newlines are shown as spaces so each entry stays on one line; an inactive replacement of
        /// a by b reads "(inactive) a  -&gt;  b".
        /// </summary>
        private static string ItemText(StringReplacement replacement) => (replacement._active ? "" : "(inactive) ") + replacement._find.Replace("\n", " ") + "  ->  " + replacement._replace.Replace("\n", " ");

        private void ShowReplacement(StringReplacement replacement)
        {
            _current = replacement;
            pnlEditor.IsEnabled = replacement != null;
            cmdDelete.IsEnabled = replacement != null;
            txtFind.Text = replacement?._find ?? "";
            txtReplace.Text = replacement?._replace ?? "";
            chkActive.IsChecked = replacement?._active ?? false;
            chkPostConversion.IsChecked = replacement?._postConversion ?? false;
            chkMatchCase.IsChecked = replacement?._matchCase ?? false;
            chkWholeWord.IsChecked = replacement?._matchWholeWord ?? false;
            chkInComments.IsChecked = replacement?._matchInComments ?? false;
            chkInStringLiterals.IsChecked = replacement?._matchInStringLiterals ?? false;
            chkRegex.IsChecked = replacement?._regex ?? false;
        }

        private void StoreCurrent()
        {
            if (_current == null)
                return;
            _current._find = txtFind.Text ?? "";
            _current._replace = txtReplace.Text ?? "";
            _current._active = chkActive.IsChecked == true;
            _current._postConversion = chkPostConversion.IsChecked == true;
            _current._matchCase = chkMatchCase.IsChecked == true;
            _current._matchWholeWord = chkWholeWord.IsChecked == true;
            _current._matchInComments = chkInComments.IsChecked == true;
            _current._matchInStringLiterals = chkInStringLiterals.IsChecked == true;
            _current._regex = chkRegex.IsChecked == true;
            // The list text of the edited entry is refreshed; the entry is found by reference
            // through its Tag.
            foreach (ListBoxItem item in lsbReplacements.Items)
            {
                if (item.Tag == _current)
                    item.Content = ItemText(_current);
            }
        }

        private void lsbReplacements_SelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // Must run before ShowReplacement replaces _current, or the edits to the previously
            // shown entry would be lost.
            StoreCurrent();
            ShowReplacement((lsbReplacements.SelectedItem as ListBoxItem)?.Tag as StringReplacement);
        }

        private void cmdAdd_Click(object? sender, RoutedEventArgs e)
        {
            // A new entry starts active with match case on and every other flag off.
            ListBoxItem item = NewItem(new StringReplacement("", "", true, false, true, false, false, false, false));
            lsbReplacements.Items.Add(item);
            // Selecting the item fires SelectionChanged, which stores the previous entry and shows
            // this new one.
            lsbReplacements.SelectedItem = item;
            txtFind.Focus();
        }

        private void cmdDelete_Click(object? sender, RoutedEventArgs e)
        {
            if (lsbReplacements.SelectedIndex < 0)
                return;
            // Cleared first, so the SelectionChanged raised by the removal writes nothing into the
            // removed entry.
            _current = null;
            lsbReplacements.Items.RemoveAt(lsbReplacements.SelectedIndex);
        }

        private async void cmdOK_Click(object? sender, RoutedEventArgs e)
        {
            StoreCurrent();
            List<StringReplacement> replacements = new List<StringReplacement>();
            foreach (ListBoxItem item in lsbReplacements.Items)
            {
                StringReplacement replacement = (StringReplacement)item.Tag;
                // Entries are checked in list order. The first one with empty find text is
                // selected and storing stops, which leaves the window open.
                if (replacement._find.Length == 0)
                {
                    lsbReplacements.SelectedItem = item;
                    await MainUI.show_message_box_static_async(this, "Enter the text to find, or delete the replacement.");
                    txtFind.Focus();
                    return;
                }
                replacements.Add(replacement);
            }
            // The stored list replaces the options' list as a whole.
            ConverterOptions.SetStringReplacements(replacements);
            Close();
        }

        private void cmdCancel_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
