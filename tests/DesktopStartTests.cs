/*
 * Checks on the UI thread of the shared headless session that starting the desktop app makes
 * winMain the lifetime's main window and builds its three menus with their items in order. The
 * headers are compared as raw strings, so each underscore that marks an access key must match too.
 */
using Avalonia.Controls;
using Dorbevo;
using Xunit;

namespace CSharpToPython.Tests;

public class DesktopStartTests
{
    [Fact]
    public Task TheAppOpensWinMainWithItsMenus() => DesktopSession.Run(() =>
    {
        var main = Assert.IsType<winMain>(DesktopSession.Lifetime.MainWindow);
        // The window the lifetime holds must be the very instance MainUI.winmain_instance refers
        // to, not a second copy.
        Assert.Same(main, MainUI.winmain_instance);
        var menus = main.FindControl<Menu>("mnuMain")!.Items.Cast<MenuItem>().ToList();
        Assert.Equal(new[] { "_File", "_Edit", "_Options" }, menus.Select(m => m.Header));
        // OfType skips any entries that are not MenuItem, so only the item headers are compared,
        // in their order.
        Assert.Equal(new[] { "Convert _Folder...", "Convert _Project...", "Convert Project _Group", "_Compare...", "E_xit" },
            menus[0].Items.OfType<MenuItem>().Select(m => m.Header));
        Assert.Equal(new[] { "Find in _Original...", "Find in _Converted...", "Find _Next" }, menus[1].Items.OfType<MenuItem>().Select(m => m.Header));
        Assert.Equal(new[]
        {
            "Additions and Omissions...", "Assumed Imported Namespaces for Snippets...", "Conversion Message Options...",
            "Custom String Replacements...", "Ignored Assemblies for Project Conversion...", "Miscellaneous Options...",
            "Naming Conventions...", "Project Conversion Groups...", "Snippet and Folder Conversion Assemblies...",
            "Type and Member Replacements...", "White Space Formatting Options..."
        }, menus[2].Items.OfType<MenuItem>().Select(m => m.Header));
    });
}
