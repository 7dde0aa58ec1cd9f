/*
 * Shows a message with an icon and one OK button under the product name. The parameterless
 * constructor builds only the layout and leaves the message and icon empty.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media.Imaging;

namespace Dorbevo
{
    internal partial class winMessageBoxSimple : Window
    {
        public winMessageBoxSimple()
        {
            InitializeComponent();
        }

        public winMessageBoxSimple(string message, Bitmap icon) : this()
        {
            Title = AppCore.CurrentProductName;
            lblMessage.Text = message;
            imgIcon.Source = icon;
        }

        private void cmdOK_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
