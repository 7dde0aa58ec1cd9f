/*
 * Asks for the find text and its settings (whole word, regular expression, up or down) and passes
 * them to the FindEngine given to the constructor, which searches each time Find Next is pressed.
 * Empty text and an invalid regular expression are each reported, and focus goes back to the text
 * box.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Dorbevo
{
    internal partial class winFind : Window
    {
        private readonly FindEngine _engine;

        public winFind()
        {
            InitializeComponent();
        }

        public winFind(string title, string findText, bool wholeWord, bool directionForward, bool regex, FindEngine engine) : this()
        {
            Title = title;
            txtFind.Text = findText;
            chkWholeWord.IsChecked = wholeWord;
            chkRegex.IsChecked = regex;
            optDown.IsChecked = directionForward;
            optUp.IsChecked = !directionForward;
            _engine = engine;
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // The text is focused and selected on open, so typing replaces the previous search
            // term.
            txtFind.Focus();
            txtFind.SelectAll();
        }

        private async void cmdFindNext_Click(object? sender, RoutedEventArgs e)
        {
            string findText = txtFind.Text ?? "";
            if (findText.Length == 0)
            {
                await MainUI.show_message_box_static_async(this, "Enter the text to find.");
                txtFind.Focus();
                return;
            }
            try
            {
                await _engine.find_setup_and_next_async(findText, chkWholeWord.IsChecked == true, optDown.IsChecked == true, chkRegex.IsChecked == true);
            }
            catch (ArgumentException)
            {
                await MainUI.show_message_box_static_error_async(this, "\"" + findText + "\" is not a valid regular expression.");
                txtFind.Focus();
            }
        }

        private void cmdClose_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
