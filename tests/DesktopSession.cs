using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.Threading;
using Dorbevo;

namespace CSharpToPython.Tests;

/// <summary>
/// The desktop program, started once for all tests on a headless platform, with its own UI thread: Avalonia can be
/// set up only once in a process, and its objects may be touched only from the thread that set it up.
/// </summary>
internal static class DesktopSession
{
    public static ClassicDesktopStyleApplicationLifetime Lifetime { get; }

    static DesktopSession()
    {
        ClassicDesktopStyleApplicationLifetime lifetime = new ClassicDesktopStyleApplicationLifetime();
        TaskCompletionSource started = new TaskCompletionSource();
        Thread uiThread = new Thread(() =>
        {
            try
            {
                // The headless platform needs no display.
                AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions()).SetupWithLifetime(lifetime);
                // The result is set only after setup, so the static constructor cannot go on
                // before Avalonia is ready.
                started.SetResult();
            }
            catch (Exception exception)
            {
                // A failed setup is rethrown from the static constructor, and the thread ends
                // without a main loop.
                started.SetException(exception);
                return;
            }
            // The loop runs until the process ends; as a background thread it does not keep the
            // test process alive.
            Dispatcher.UIThread.MainLoop(CancellationToken.None);
        }) { IsBackground = true, Name = "Avalonia UI" };
        uiThread.Start();
        started.Task.GetAwaiter().GetResult();
        Lifetime = lifetime;
    }

    public static Task Run(Action action) => Dispatcher.UIThread.InvokeAsync(action).GetTask();

    public static Task Run(Func<Task> action) => Dispatcher.UIThread.InvokeAsync(action);
}
