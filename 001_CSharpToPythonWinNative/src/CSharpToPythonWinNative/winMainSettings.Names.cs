using Avalonia.Controls;

namespace Dorbevo
{
    // The names the dialogs call the form state by (g_ConversionHelper).
    internal static partial class winMainSettings
    {
        public static void RestoreWindowState(Window resizeableForm) => restore_form_state(resizeableForm);

        public static void SaveWindowState(Window resizeableForm) => save_form_state(resizeableForm);
    }
}
