/*
 * Shows a help text under a given title, in a window whose only action is Close.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Dorbevo
{
    internal partial class winHelp : Window
    {
        public winHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameterless constructor loads the XAML; this one then fills in the title and the
        /// text.
        /// </summary>
        public winHelp(string title, string helpText) : this()
        {
            Title = title;
            lblHelp.Text = helpText;
        }

        private void cmdClose_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
