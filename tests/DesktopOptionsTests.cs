/*
 * Opens option dialogs from winMain's Options menu, fills in their controls directly and raises
 * Click events on their buttons, then polls until the dialog closes and the options file on disk
 * contains the expected text. Each dialog opened by a button is found as a visible window owned by
 * the one that opened it. Restart drops the options in memory and loads them again from the file,
 * and the asserts read the result from ConverterOptions. Until polls a condition every 20 ms, up
 * to 500 times, so each wait gives up after about ten seconds with "timed out".
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using AvaloniaMVVM.ViewModels;
using CSharpToPythonLogic;
using Dorbevo;
using Xunit;

namespace CSharpToPython.Tests;

/// <summary>
/// The option dialogs, opened from winMain's Options menu and filled in as a user would; their changes are read back
/// after the options are reloaded from the data folder, as at the next start.
/// </summary>
public class DesktopOptionsTests
{
    /// <summary>
    /// The product name has '/' replaced by a space before the options extension is added;
    /// CloseAndAwaitSave polls this file.
    /// </summary>
    private static string OptionsFile => Path.Combine(ProductDataFolder.ProductFolder, AppCore.CurrentProductName.Replace('/', ' ') + ApplicationOptions.OptionsExtension);

    [Fact]
    public Task AGroupAddedRenamedAndGivenAProjectIsReadBackAfterARestart() => WithOptionsRestored(async main =>
    {
        string folder = TestSetup.NewFolder("group");
        string project = Path.Combine(folder, "Shop", "Shop.csproj");
        string target = Path.Combine(folder, "Shop.Python");
        Directory.CreateDirectory(Path.GetDirectoryName(project)!);
        File.WriteAllText(project, "<Project Sdk=\"Microsoft.NET.Sdk\" />");
        string other = Path.Combine(folder, "Other", "Other.csproj");
        Directory.CreateDirectory(Path.GetDirectoryName(other)!);
        File.WriteAllText(other, "<Project Sdk=\"Microsoft.NET.Sdk\" />");

        var groups = await OpenFromOptionsMenu<winDotNetSourceProjectGroups>(main, "Project Conversion Groups");
        Click(groups.cmdAdd);
        var item = await OwnedWindow<winDotNetSourceProjectGroupItem>(groups);
        item.txtGroup.Text = "Shop";
        Click(item.cmdAdd);
        var addProject = await OwnedWindow<winDotNetSourceProjectGroupAddProject>(item);
        addProject.txtSourceProjectFile.Text = project;
        addProject.txtTargetProjectDirectory.Text = target;
        Click(addProject.cmdOK);
        // Closing a dialog and updating the owner's list happen asynchronously, so the test waits
        // for both before going on.
        await Until(() => !addProject.IsVisible && item.lsbProjects.ItemCount == 1);
        Click(item.cmdOK);
        await Until(() => !item.IsVisible && groups.lsbGroups.ItemCount == 1);

        groups.lsbGroups.SelectedIndex = 0;
        Click(groups.cmdEdit);
        // Only visible windows are matched, so reopening the item dialog cannot pick up the one
        // closed before.
        item = await OwnedWindow<winDotNetSourceProjectGroupItem>(groups);
        Assert.Equal(1, item.lsbProjects.ItemCount);
        item.txtGroup.Text = "Shop services";
        Click(item.cmdAdd);
        addProject = await OwnedWindow<winDotNetSourceProjectGroupAddProject>(item);
        addProject.txtSourceProjectFile.Text = other;
        addProject.txtTargetProjectDirectory.Text = target;
        Click(addProject.cmdOK);
        await Until(() => !addProject.IsVisible && item.lsbProjects.ItemCount == 2);
        // Removing the second project, which was added during editing, leaves only the first, and
        // the check after Restart expects exactly that project and target.
        item.lsbProjects.SelectedIndex = 1;
        Click(item.cmdDelete);
        await Until(() => item.lsbProjects.ItemCount == 1);
        Click(item.cmdOK);
        await Until(() => !item.IsVisible);
        // The saved file must contain the new name, which shows the rename was written before
        // Restart reads it back.
        await CloseAndAwaitSave(groups.cmdClose, "Shop services");

        Restart();

        Assert.Equal(new[] { "Shop services" }, ConverterOptions.ProjectGroups);
        FolderItem saved = Assert.Single(ConverterOptions.ProjectGroup("Shop services"));
        Assert.Equal((project, target), (saved.SourceProject, saved.TargetFolder));
    });

    [Fact]
    public Task AnAddedSdkWithItsSelectedAssembliesIsReadBackAfterARestartAndItsTypesAreKnown() => WithOptionsRestored(async main =>
    {
        const string sdkName = "Microsoft.NET.Sdk.Razor";
        const string assembly = "Microsoft.AspNetCore.Http.Abstractions";
        // Background metadata loading is awaited first, so the type is not simply still loading
        // when it is checked as unknown.
        await MetadataReferenceExtensions.WaitForThreadFinishTaskAsync();
        Assert.False(LibraryTypes.Instance.TypeExists("Microsoft.AspNetCore.Http.HttpContext", 0));

        var sdks = await OpenFromOptionsMenu<winDotNetSourceSnippetAndFolderAssemblies>(main, "Snippet and Folder Conversion Assemblies");
        Click(sdks.cmdAddDotNetCoreProjectSDK);
        var newSdk = await OwnedWindow<winDotNetSourceCoreSDK>(sdks);
        newSdk.txtSDKName.Text = sdkName;
        // Picks the SDK folder whose name ends with the ASP.NET Core framework name; Single fails
        // if none or several match.
        newSdk.cboSDKFolders.SelectedItem = newSdk.cboSDKFolders.Items.Cast<string>().Single(f => f.EndsWith(ConverterOptions.AspNetCoreFrameworkName));
        Click(newSdk.cmdOK);
        await Until(() => !newSdk.IsVisible && sdks.lsbDotNetCoreProjectSDKs.Items.Cast<ListBoxItem>().Any(i => (string)i.Tag! == sdkName));

        sdks.cboOptionalDotNetCoreProjectSDKs.SelectedItem = sdks.cboOptionalDotNetCoreProjectSDKs.Items.Cast<ComboBoxItem>().Single(i => (string)i.Tag! == sdkName);
        Click(sdks.cmdAssembliesOptionalDotNetCoreProjectSDK);
        var select = await OwnedWindow<winDotNetSourceSelectAssemblies>(sdks);
        // The assembly is selected through the dialog's view model list rather than through a grid
        // row.
        var listed = ((SnippetAndFolderDotNetCoreSelectedAssembliesViewModel)select.grdAssemblies.DataContext!)._assemblies;
        Assert.Contains(listed, a => a._name == "Microsoft.AspNetCore.Mvc.Core");
        listed.Single(a => a._name == assembly)._selected = true;
        Click(select.cmdOK);
        await Until(() => !select.IsVisible);
        await CloseAndAwaitSave(sdks.cmdOK, sdkName);

        // After the save, the type from the selected assembly is expected to become known once
        // loading has finished.
        await MetadataReferenceExtensions.WaitForThreadFinishTaskAsync();
        Assert.True(LibraryTypes.Instance.TypeExists("Microsoft.AspNetCore.Http.HttpContext", 0));

        Restart();

        Assert.Equal(sdkName, ConverterOptions.OptionalSdk.Name);
        Assert.Equal(ConverterOptions.AspNetCoreFrameworkName, ConverterOptions.OptionalSdk.FolderName);
        Assert.Equal(new[] { assembly }, ConverterOptions.OptionalSdk.Assemblies);
    });

    [Fact]
    public Task AStringReplacementAndAnIgnoredAssemblyAreReadBackAfterARestartAndTheReplacementShowsInAConversion() => WithOptionsRestored(async main =>
    {
        var replacements = await OpenFromOptionsMenu<winCustomStringReplacements>(main, "Custom String Replacements");
        Click(replacements.cmdAdd);
        replacements.txtFind.Text = "Counter";
        replacements.txtReplace.Text = "Tally";
        replacements.chkWholeWord.IsChecked = true;
        await CloseAndAwaitSave(replacements.cmdOK, "<find>Counter</find>");

        var ignored = await OpenFromOptionsMenu<winSimpleStringList>(main, "Ignored Assemblies for Project Conversion");
        ignored.txtItem.Text = "Contoso.Billing";
        Click(ignored.cmdAdd);
        await CloseAndAwaitSave(ignored.cmdOK, "Contoso.Billing");

        Restart();

        StringReplacement replacement = Assert.Single(ConverterOptions.StringReplacements);
        // The dialog's defaults are expected to make the replacement active and not
        // post-conversion, with whole word set by the check box.
        Assert.Equal(("Counter", "Tally", true, true, false), (replacement._find, replacement._replace, replacement._active, replacement._matchWholeWord, replacement._postConversion));
        Assert.Equal(new[] { "Contoso.Billing" }, ConverterOptions.IgnoredAssemblies);

        await MetadataReferenceExtensions.WaitForThreadFinishTaskAsync();
        // A snippet conversion after the restart must apply the saved replacement: the class is
        // renamed Tally and no "Counter" remains anywhere.
        SnippetConverter converter = winMain.NewSnippetConverter("public class Counter\n{\n    public int Count() { return 1; }\n}\n");
        await Task.Run(converter.Convert);
        Assert.Matches(@"(?m)^class Tally\b", converter.ConvertedCode);
        Assert.DoesNotContain("Counter", converter.ConvertedCode);
    });

    /// <summary>Runs a test on the UI thread with winMain shown; the options it changed are reset afterwards, in memory and in the data folder.</summary>
    private static Task WithOptionsRestored(Func<winMain, Task> test) => DesktopSession.Run(async () =>
    {
        winMain main = MainUI.winmain_instance;
        main.Show();
        try
        {
            await test(main);
        }
        finally
        {
            // This runs even when the test fails: options are reset in memory, saved over the file
            // and the core assemblies refreshed, so the next test starts from defaults.
            ConverterOptions.ResetOptions();
            ApplicationOptions.SaveOptions();
            LibraryTypes.Instance.Assemblies.RefreshCoreAssemblies();
        }
    });

    /// <summary>The options as the next start finds them: forgotten in memory, then loaded from the data folder.</summary>
    private static void Restart()
    {
        ConverterOptions.ResetOptions();
        ApplicationOptions.InitializeOptions();
    }

    private static async Task<T> OpenFromOptionsMenu<T>(winMain main, string category) where T : Window
    {
        // The menu item's header is the category followed by "..."; Single fails if no item or
        // several items match.
        MenuItem item = main.mnuOptions.Items.Cast<MenuItem>().Single(i => (string)i.Header! == category + "...");
        // Raising the routed ClickEvent runs the menu's click handler without pointer input.
        item.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
        return await OwnedWindow<T>(main);
    }

    /// <summary>Closes an options dialog with its button and waits until the Options menu saved the options file with the text.</summary>
    private static Task CloseAndAwaitSave(Button button, string savedText)
    {
        Click(button);
        return Until(() => File.Exists(OptionsFile) && File.ReadAllText(OptionsFile).Contains(savedText));
    }

    private static void Click(Button button) => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    private static async Task<T> OwnedWindow<T>(Window owner) where T : Window
    {
        T window = null;
        // The assignment inside the lambda keeps the window found by the last poll; only a visible
        // window of type T counts.
        await Until(() => (window = owner.OwnedWindows.OfType<T>().FirstOrDefault(w => w.IsVisible)) != null);
        return window;
    }

    private static async Task Until(Func<bool> condition)
    {
        // 500 tries of 20 ms come to about ten seconds; the condition is checked once more so a
        // timeout fails with "timed out".
        for (int i = 0; i < 500 && !condition(); i++)
            await Task.Delay(20);
        Assert.True(condition(), "timed out");
    }
}
