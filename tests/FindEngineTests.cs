/*
 * Runs FindEngine over a plain TextBox on the UI thread and checks which text each search selects.
 * In Code, "count" is at 4, "counter" at 15, the second "count" at 26 and "Count" at 33. The
 * whole-word search skips "counter", also finds "Count", and wraps back to 4. Called with its
 * third flag false, it goes from the selection at 4 to 33. In the regular expression test, an
 * invalid pattern throws and leaves "count\w+" in use, so the next search wraps back to "counter"
 * at 15.
 */
using Avalonia.Controls;
using Dorbevo;
using Xunit;

namespace CSharpToPython.Tests;

public class FindEngineTests
{
    private const string Code = "int count = 0;\ncounter += count;\nCount(x);";

    [Fact]
    public Task AWholeWordFindSelectsEachWholeWordMatchInTurnAndWraps() => DesktopSession.Run(async () =>
    {
        var pane = new TextBox { Text = Code };
        var find = new FindEngine(pane, MainUI.winmain_instance);

        await find.find_setup_and_next_async("count", true, true, false);
        Assert.Equal((4, "count"), (pane.SelectionStart, pane.SelectedText));
        await find.find_next_async();
        Assert.Equal((26, "count"), (pane.SelectionStart, pane.SelectedText));
        await find.find_next_async();
        Assert.Equal((33, "Count"), (pane.SelectionStart, pane.SelectedText));
        await find.find_next_async();
        Assert.Equal(4, pane.SelectionStart);

        await find.find_setup_and_next_async("count", true, false, false);
        Assert.Equal(33, pane.SelectionStart);
    });

    [Fact]
    public Task ARegularExpressionFindSelectsTheWholeMatch() => DesktopSession.Run(async () =>
    {
        var pane = new TextBox { Text = Code };
        var find = new FindEngine(pane, MainUI.winmain_instance);

        await find.find_setup_and_next_async(@"count\w+", false, true, true);
        Assert.Equal((15, "counter"), (pane.SelectionStart, pane.SelectedText));

        await Assert.ThrowsAnyAsync<ArgumentException>(() => find.find_setup_and_next_async("count(", false, true, true));
        await find.find_next_async();
        Assert.Equal((15, "counter"), (pane.SelectionStart, pane.SelectedText));
    });
}
