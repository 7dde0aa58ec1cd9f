/*
 * Sets up the main window around an original pane and a converted pane. It labels the panes from
 * the product's source and target file types and sets their fonts from the options. It adds an
 * Options menu item for each applicable option category and keeps one find engine per pane. It
 * tracks the state before the latest window-state change and the last size seen in the normal
 * state, so closing can save them.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Media;

namespace Dorbevo
{
    // The main window: the original and converted code panes, and the menus that reach every job of the program.
    internal partial class winMain : Window
    {
        /// <summary>
        /// Each find engine belongs to one pane and lives as long as the window, so Find Next keeps
        /// searching the pane and search of the last Find command.
        /// </summary>
        private readonly FindEngine _findOriginal;
        private readonly FindEngine _findConverted;
        /// <summary>
        /// Defaults to the original pane, so Find Next before any Find starts a search in the
        /// original code.
        /// </summary>
        private FindResultsTarget _lastFindTarget = FindResultsTarget.OriginalCode;
        /// <summary>
        /// Holds the old value of the latest WindowState change, not the current state; OnClosing
        /// passes it to save_window_state.
        /// </summary>
        private WindowState _windowStatePrev = WindowState.Normal;
        /// <summary>
        /// Updated only while the window is in the Normal state, so maximizing or minimizing does
        /// not overwrite the size saved on closing.
        /// </summary>
        private int _normalSizeWidth;
        private int _normalSizeHeight;

        public winMain()
        {
            InitializeComponent();
            // In the designer preview the constructor stops after the layout, so no options, menus
            // or window state are read and both find engines stay null.
            if (Design.IsDesignMode)
                return;

            Title = AppCore.CurrentProductName;
            lblOriginal.Content = "Original " + ProductFileType.Source + " code";
            lblConverted.Content = "Converted " + ProductFileType.Target + " code";
            // Menu items follow the order of OptionCategories.Categories, and categories that
            // IsApplicable rejects get no item.
            foreach (string category in OptionCategories.Categories)
            {
                if (!OptionCategories.IsApplicable(category))
                    continue;
                MenuItem item = new MenuItem { Header = category + "..." };
                // A foreach variable is new in each pass, so each handler opens the dialog of its
                // own category. SaveOptions runs after the dialog closes, whichever button closed
                // it.
                item.Click += async (sender, e) =>
                {
                    await MainUI.getInstance(category).ShowDialog(this);
                    ApplicationOptions.SaveOptions();
                };
                mnuOptions.Items.Add(item);
            }
            SetCodeFonts(txtOriginal, txtConverted);
            _findOriginal = new FindEngine(txtOriginal, this);
            _findConverted = new FindEngine(txtConverted, this);
            // The initial size is the fallback to save if the window never changes size while it
            // is Normal.
            _normalSizeWidth = (int)Width;
            _normalSizeHeight = (int)Height;
            // Restoring comes after the initial size is taken, so any state or size change it
            // makes goes through OnPropertyChanged and updates the saved fields.
            winMainSettings.restore_window_state(this);
            AttachConversionCommands();
        }

        /// <summary>Wires the conversion and compare commands (winMain.Conversion.cs) and enables them.</summary>
        partial void AttachConversionCommands();

        /// <summary>The code fonts of the options on a pair of original and converted code panes.</summary>
        internal static void SetCodeFonts(TextBox original, TextBox converted)
        {
            // The source font goes to the original pane and the target font to the converted pane.
            CodeFontSettings.GetSnippetSourceFont(out string sourceFamily, out float sourceSize);
            original.FontFamily = new FontFamily(sourceFamily);
            original.FontSize = sourceSize;
            CodeFontSettings.GetSnippetTargetFont(out string targetFamily, out float targetSize);
            converted.FontFamily = new FontFamily(targetFamily);
            converted.FontSize = targetSize;
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == WindowStateProperty)
            {
                // Storing the old value means that after Normal to Maximized, _windowStatePrev is
                // Normal.
                _windowStatePrev = change.GetOldValue<WindowState>();
            }
            else if (change.Property == ClientSizeProperty && WindowState == WindowState.Normal)
            {
                // Stores the window's Width and Height, not the client size, and the int casts
                // drop any fraction.
                _normalSizeWidth = (int)Width;
                _normalSizeHeight = (int)Height;
            }
        }

        protected override void OnClosing(WindowClosingEventArgs e)
        {
            base.OnClosing(e);
            winMainSettings.save_window_state(this, _windowStatePrev, _normalSizeWidth, _normalSizeHeight);
        }

        private void mnuExit_Click(object? sender, RoutedEventArgs e)
        {
            Close();
        }

        private async void mnuFindOriginal_Click(object? sender, RoutedEventArgs e)
        {
            _lastFindTarget = FindResultsTarget.OriginalCode;
            await _findOriginal.find_original_or_converted_start(FindResultsTarget.OriginalCode);
        }

        private async void mnuFindConverted_Click(object? sender, RoutedEventArgs e)
        {
            _lastFindTarget = FindResultsTarget.ConvertedCode;
            await _findConverted.find_original_or_converted_start(FindResultsTarget.ConvertedCode);
        }

        /// <summary>
        /// FindEngine.HasSearchText is static, so one search text is shared by both panes. When
        /// there is none yet, Find Next starts a new Find in the last pane instead.
        /// </summary>
        private async void mnuFindNext_Click(object? sender, RoutedEventArgs e)
        {
            FindEngine findEngine = _lastFindTarget == FindResultsTarget.OriginalCode ? _findOriginal : _findConverted;
            if (FindEngine.HasSearchText)
                await findEngine.find_next_async();
            else
                await findEngine.find_original_or_converted_start(_lastFindTarget);
        }
    }
}
