/*
 * Starts the desktop program. Once the XAML is loaded, it reads the options, starts reading .NET
 * assemblies on a worker thread, creates winMain as the main window, and hooks the exit to save
 * the options and then call ElnoRio.Save.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using CSharpToPythonLogic;

namespace Dorbevo
{
    internal partial class App : Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // Everything below runs only under the classic desktop lifetime; any other lifetime
            // gets no main window and no exit saving.
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                ApplicationOptions.InitializeOptions();
                // Started before the window exists, so assembly reading overlaps the user's first
                // steps; a conversion waits for it before converting.
                MetadataReferenceExtensions.StartLoading();
                MainUI.winmain_instance = new winMain();
                desktop.MainWindow = MainUI.winmain_instance;
                desktop.Exit += (sender, e) =>
                {
                    ApplicationOptions.SaveOptions();
                    ElnoRio.Save();
                };
            }
            base.OnFrameworkInitializationCompleted();
        }
    }
}
