/*
 * Edits one option category held in ConverterOptions. The constructor reads each option's current
 * value, with its default passed in, and builds a check box, a labelled choice list or a text box,
 * then a dimmed description. OK writes every editor's value back as text in display order; Cancel
 * closes without writing anything. Subclasses supply the title, the option list and the row to
 * focus.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;

namespace Dorbevo
{
    // An option category: one editor for each option (a check box, a list of its values, or a text box) with its
    // description below; OK stores the values in the converter's options (ConverterOptions).
    internal partial class winOptions : Window
    {
        /// <summary>
        /// Pairs each option with its editor in display order; OK writes from it and OnOpened
        /// indexes into it.
        /// </summary>
        private readonly List<(OptionInfo Option, Control Editor)> _editors = new List<(OptionInfo Option, Control Editor)>();
        private readonly int _selectedRow;

        public winOptions()
        {
            InitializeComponent();
        }

        /// <param name="selectedRow">The option that has the focus when the dialog opens (-1: the first).</param>
        protected winOptions(string title, IReadOnlyList<OptionInfo> options, int selectedRow) : this()
        {
            Title = title;
            _selectedRow = selectedRow;
            foreach (OptionInfo option in options)
            {
                string value = ConverterOptions.GetOption(option.Name, option.DefaultValue);
                Control editor;
                if (option.Kind == OptionKind.Boolean)
                {
                    // The box is checked only for "true" in any letter case; any other text, such
                    // as "yes", shows unchecked, and OK then writes "false".
                    editor = new CheckBox { Content = option.Title, IsChecked = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) };
                }
                else
                {
                    // Only list and text editors get a label above them, because a check box shows
                    // the title itself.
                    pnlOptions.Children.Add(new Label { Content = option.Title });
                    // A stored value outside the choice values shows the default. For example,
                    // "Triple" for private_member_style shows "None", which OK then writes back.
                    if (option.Kind == OptionKind.Choice)
                        editor = new ComboBox { ItemsSource = option.Values, SelectedItem = option.Values.Contains(value) ? value : option.DefaultValue, HorizontalAlignment = HorizontalAlignment.Stretch };
                    else
                        editor = new TextBox { Text = value, AcceptsReturn = true, Height = 80 };
                }
                pnlOptions.Children.Add(editor);
                // The example follows after a space, as in "How the names of private members are
                // marked. (_name or __name)".
                string description = option.Example.Length > 0 ? option.Description + " " + option.Example : option.Description;
                pnlOptions.Children.Add(new TextBlock { Text = description, TextWrapping = TextWrapping.Wrap, Opacity = 0.7, Margin = new Thickness(0, 0, 0, 9) });
                _editors.Add((option, editor));
            }
        }

        protected override void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            // A row outside the editor range, such as -1, or 5 with two editors, focuses the first
            // editor; with no editors nothing gets the focus.
            if (_editors.Count > 0)
                _editors[_selectedRow >= 0 && _selectedRow < _editors.Count ? _selectedRow : 0].Editor.Focus();
        }

        private void cmdOK_Click(object? sender, RoutedEventArgs e)
        {
            foreach ((OptionInfo option, Control editor) in _editors)
            {
                // A list with no selection writes the default, and a null text box text writes an
                // empty string.
                if (editor is CheckBox checkBox)
                    ConverterOptions.PutOption(option.Name, checkBox.IsChecked == true ? "true" : "false");
                else if (editor is ComboBox comboBox)
                    ConverterOptions.PutOption(option.Name, comboBox.SelectedItem?.ToString() ?? option.DefaultValue);
                else
                    ConverterOptions.PutOption(option.Name, ((TextBox)editor).Text ?? "");
            }
            Close();
        }

        private void cmdCancel_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
