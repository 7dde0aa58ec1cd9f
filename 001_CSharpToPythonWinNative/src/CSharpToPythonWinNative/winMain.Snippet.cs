using System.Threading.Tasks;
using Avalonia.Interactivity;

namespace Dorbevo
{
    // The snippet command of winMain: the code of the original pane, converted off the UI thread into the converted pane.
    internal partial class winMain
    {
        private async void cmdConvert_Click(object? sender, RoutedEventArgs e)
        {
            string code = txtOriginal.Text ?? "";
            if (code.Trim().Length == 0)
            {
                await MainUI.show_message_box_static_async(this, "There is no original code to convert.");
                txtOriginal.Focus();
                return;
            }
            await MainUI.showWaitForMetadataRefThreadDialog();
            SnippetConverter converter = NewSnippetConverter(code);
            await new winWait("Converting the snippet...", "", true, () => Task.Run(converter.Convert)).ShowDialog(this);
            if (!AppCore.IsCancelled)
                txtConverted.Text = converter.ConvertedCode;
        }

        /// <summary>A converter for one snippet, with nothing left from earlier conversions and the cancel flag down.</summary>
        internal static SnippetConverter NewSnippetConverter(string code)
        {
            ConversionState.SafeClearLists();
            AppCore.IsCancelled = false;
            return new SnippetConverter(code, false, "");
        }
    }
}
