/*
 * Persists window layout and folder choices through the settings store. The main window's state is
 * saved together with its last normal size. On restore, a window that was maximized before being
 * minimized reopens maximized; otherwise the saved size and position are applied. Other resizable
 * windows keep their size and position under keys built from their cleaned-up title, so two
 * windows with the same title share one entry. folderSettings exposes remembered folders and
 * history-sort preferences as properties that read and write the store on every access.
 */
using Avalonia;
using Avalonia.Controls;
using CSharpToPython;
using Avalonia.Data;

namespace Dorbevo
{
    internal static partial class winMainSettings
    {
        /// <summary>
        /// Setting keys for the main window; the size and position keys carry an _avalonia suffix,
        /// so they never share entries with keys that lack it.
        /// </summary>
        const string main_window_state = "main_window_state";
        const string maximized_before_minimized = "maximized_before_minimized";
        const string main_window_width = "main_window_width_avalonia";
        const string main_window_height = "main_window_height_avalonia";
        const string main_window_x = "main_window_x_avalonia";
        const string main_window_y = "main_window_y_avalonia";

        public static void restore_window_state(Window winMain)
        {
            string mainWindowState = settings.get_string(main_window_state, "Normal");
            // A window saved maximized reopens maximized. One saved minimized reopens maximized
            // only when maximized_before_minimized is set, and otherwise falls through to the
            // normal-size branch.
            if (mainWindowState == "Maximized")
                winMain.WindowState = Avalonia.Controls.WindowState.Maximized;
            else if (mainWindowState == "Minimized" && settings.get_bool(maximized_before_minimized, false))
                winMain.WindowState = Avalonia.Controls.WindowState.Maximized;
            else //Normal
            {
                // 0 means nothing was saved, and a saved size below the window's minimum is
                // ignored, so the designed size stays.
                int width = settings.get_int(main_window_width, 0);
                int height = settings.get_int(main_window_height, 0);
                //We need to test these go restore placement, else the window size will be funky
                if (width != 0 && width >= winMain.MinWidth)
                    winMain.Width = width;
                if (height != 0 && height >= winMain.MinHeight)
                    winMain.Height = height;
                int x = settings.get_int(main_window_x, 0);
                int y = settings.get_int(main_window_y, 0);
                // A position is applied only when both coordinates are positive, so an unsaved 0
                // or any saved value of 0 or below keeps the default placement.
                if (x > 0 && y > 0)
                    winMain.Position = new PixelPoint(x, y); ;
            }
        }

        /// <summary>
        /// When the window is minimized, the caller-supplied previous state and normal size are
        /// stored instead of the window's current values, and no position is saved.
        /// </summary>
        public static void save_window_state(Window winMain, WindowState windowStatePrev, int normalSizeWidth, int normalSizeHeight)
        {
            settings.set_string(main_window_state, winMain.WindowState.ToString());
            if (winMain.WindowState == WindowState.Minimized)
            {
                settings.set_bool(maximized_before_minimized, (windowStatePrev == WindowState.Maximized));
                settings.set_int(main_window_width, normalSizeWidth);
                settings.set_int(main_window_height, normalSizeHeight);
            }
            else if (winMain.WindowState == WindowState.Normal)
            {
                // In normal state the current size, truncated to int, and the screen position are
                // stored.
                settings.set_int(main_window_width, (int)winMain.Width);
                settings.set_int(main_window_height, (int)winMain.Height);
                settings.set_int(main_window_x, winMain.Position.X);
                settings.set_int(main_window_y, winMain.Position.Y);
            }
        }

        #region Office GUI State

        /// <summary>
        /// Each key is the cleaned-up title plus a suffix, so a window's title must stay the same
        /// for its saved layout to be found again.
        /// </summary>
        private static string get_form_state_key_width(Window form)
        {
            return (code_utilities.cleanup_variable_name(form.Title) + "_avalonia_width");
        }

        private static string get_form_state_key_height(Window form)
        {
            return (code_utilities.cleanup_variable_name(form.Title) + "_avalonia_height");
        }

        private static string get_form_state_key_x(Window form)
        {
            return (code_utilities.cleanup_variable_name(form.Title) + "_avalonia_x");
        }

        private static string get_form_state_key_y(Window form)
        {
            return (code_utilities.cleanup_variable_name(form.Title) + "_avalonia_y");
        }

        public static void restore_form_state(Window resizeableForm)
        {
            int width = settings.get_int(get_form_state_key_width(resizeableForm), 0);
            // Saved sizes can only enlarge the window: a stored width of 600 on a window designed
            // at 800 is ignored, and an unsaved 0 never applies.
            if (width > resizeableForm.Width)
                resizeableForm.Width = width;
            int height = settings.get_int(get_form_state_key_height(resizeableForm), 0);
            if (height > resizeableForm.Height)
                resizeableForm.Height = height;

            int x = settings.get_int(get_form_state_key_x(resizeableForm), 0);
            int y = settings.get_int(get_form_state_key_y(resizeableForm), 0);
            // As with the main window, the position is used only when both saved coordinates are
            // above 0.
            if (x > 0 && y > 0)
                resizeableForm.Position = new PixelPoint(x, y); ;
        }

        public static void save_form_state(Window resizeableForm)
        {
            // Maximized and minimized windows are not saved, so the last normal layout survives
            // until the window is closed in normal state again.
            if (resizeableForm.WindowState == WindowState.Normal)
            {
                settings.set_int(get_form_state_key_width(resizeableForm), (int)resizeableForm.Width);
                settings.set_int(get_form_state_key_height(resizeableForm), (int)resizeableForm.Height);
                settings.set_int(get_form_state_key_x(resizeableForm), resizeableForm.Position.X);
                settings.set_int(get_form_state_key_y(resizeableForm), resizeableForm.Position.Y);
            }
        }
        #endregion
    }

    internal static partial class folderSettings
    {
        /// <summary>
        /// Keys for remembered folders and history sorting; each property below reads back an empty
        /// string, 0 or false when nothing is stored.
        /// </summary>
        const string last_save_snippet_dir = "last_save_snippet_dir";
        const string last_insert_file_dir = "last_insert_file_dir";
        const string last_options_folder = "last_options_folder";
        const string last_source_folder = "last_source_folder";
        const string last_target_folder = "last_target_folder";
        const string last_source_project_folder = "last_source_project_folder";
        const string preferred_history_sort_column = "preferred_history_sort_column";
        const string prefer_history_sort_descending = "prefer_history_sort_descending";

        /// <summary>
        /// Every get and set goes straight to settings, so there is no cached copy that could drift
        /// from the store.
        /// </summary>
        public static string LastSaveSnippetDir
        {
            get { return settings.get_string(last_save_snippet_dir, ""); }
            set { settings.set_string(last_save_snippet_dir, value); }
        }

        public static string LastInsertFileDir
        {
            get { return settings.get_string(last_insert_file_dir, ""); }
            set { settings.set_string(last_insert_file_dir, value); }
        }

        public static string LastOptionsFolder
        {
            get { return settings.get_string(last_options_folder, ""); }
            set { settings.set_string(last_options_folder, value); }
        }

        public static string LastSourceFolder
        {
            get { return settings.get_string(last_source_folder, ""); }
            set { settings.set_string(last_source_folder, value); }
        }

        public static string LastTargetFolder
        {
            get { return settings.get_string(last_target_folder, ""); }
            set { settings.set_string(last_target_folder, value); }
        }

        public static string LastSourceProjectFolder
        {
            get { return settings.get_string(last_source_project_folder, ""); }
            set { settings.set_string(last_source_project_folder, value); }
        }

        /// <summary>
        /// Index of the column that history is sorted by; 0 when never set.
        /// </summary>
        public static int PreferredHistorySortColumn
        {
            get { return settings.get_int(preferred_history_sort_column, 0); }
            set { settings.set_int(preferred_history_sort_column, value); }
        }

        public static bool PreferHistorySortDescending
        {
            get { return settings.get_bool(prefer_history_sort_descending, false); }
            set { settings.set_bool(prefer_history_sort_descending, value); }
        }
    }
}
