/*
 * Asks a yes-or-no question. _answeredYes is set only by the Yes button, so closing by No or by
 * the title bar leaves it false. The caller reads it once the dialog has closed.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace Dorbevo
{
    internal partial class winMessageBoxYesNo : Window
    {
        public bool _answeredYes { get; private set; }

        public winMessageBoxYesNo()
        {
            InitializeComponent();
        }

        /// <param name="yesIsDefault">Enter answers Yes; otherwise it answers No.</param>
        public winMessageBoxYesNo(string message, bool yesIsDefault) : this()
        {
            Title = AppCore.CurrentProductName;
            lblMessage.Text = message;
            // Exactly one of the two buttons is the default, so Enter always gives an answer.
            cmdYes.IsDefault = yesIsDefault;
            cmdNo.IsDefault = !yesIsDefault;
        }

        private void cmdYes_Click(object? sender, RoutedEventArgs e)
        {
            _answeredYes = true;
            Close();
        }

        private void cmdNo_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
