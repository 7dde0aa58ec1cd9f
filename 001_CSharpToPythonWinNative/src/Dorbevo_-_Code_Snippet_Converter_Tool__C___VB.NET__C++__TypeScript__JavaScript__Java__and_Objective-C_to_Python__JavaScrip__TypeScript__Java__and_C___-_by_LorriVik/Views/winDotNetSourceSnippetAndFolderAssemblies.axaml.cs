/*
 * Lets the user manage the .NET Core SDKs used for snippet and folder conversions, choose one
 * optional SDK, and open assembly pickers for an SDK. The constructor takes the SDK dictionary and
 * the previously chosen optional SDK name from ConverterOptions, and PopulateDotNetCoreSDKBoxes
 * fills the combo box and the list box from that dictionary. The add and delete handlers change
 * the dictionary and rebuild both controls. On OK, the dictionary and the optional choice go back
 * to ConverterOptions, RefreshCoreAssemblies runs, and WindowResult becomes OK.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using CSharpToPythonCodeConverter;
using CSharpToPythonLogic;

namespace Dorbevo;

// snippet and project folder references dialog:
internal partial class winDotNetSourceSnippetAndFolderAssemblies : Window, IDialogWindow

  {
    /// <summary>
    /// Pairs an SDK key with its folder and builds the text shown in both controls, e.g. name "X"
    /// and folder "Y" give "X (Y folder)".
    /// </summary>
    private class DotNetCoreSDKItem
      {
        public string Name { get; }

        public string Folder { get; }

        public string _display { get; }

        public DotNetCoreSDKItem(string name, string folder)
          {
            Name = name;
            Folder = folder;
            _display = name + " (" + folder + " folder)";
          }
      }

    /// <summary>
    /// SDK name to data map taken from ConverterOptions; the add and delete handlers change it, and
    /// cmdOK_Click passes it to ConverterOptions._g1927.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, DotnetCoreSdkData> _sdks;
    /// <summary>
    /// Tag of the optional SDK to reselect when the boxes are rebuilt; it is empty or "None" when
    /// no SDK is chosen.
    /// </summary>
    private string _lastSelectedOptionalNetCoreSDKName;

    /// <summary>
    /// Starts as Cancel, so closing with Cancel or the window frame reports Cancel; only
    /// cmdOK_Click sets OK.
    /// </summary>
    public WindowResult WindowResult { get; private set; } = global::WindowResult.Cancel;

    public winDotNetSourceSnippetAndFolderAssemblies()
      {
        InitializeComponent(true);
        // In design mode the constructor stops here, so no SDK data is loaded and the fields stay
        // unset.
        if (Design.IsDesignMode)
            return;
        Title = "Snippet and Folder Conversion Assemblies";
        _sdks = ConverterOptions.DotnetCoreSdks;
        if (ConverterOptions.OptionalSdk != null)
            _lastSelectedOptionalNetCoreSDKName = ConverterOptions.OptionalSdk.Copyright_LorriVik_g1816;
        else
            _lastSelectedOptionalNetCoreSDKName = "";
        // Without a shared SDK folder, both boxes stay empty and adding SDKs is disabled; OnLoaded
        // then shows a message.
        if (SdkFrameworkFolders.UserSdkSharedFolder.Length > 0)
            PopulateDotNetCoreSDKBoxes();
        else
            cmdAddDotNetCoreProjectSDK.IsEnabled = false;
      }

    protected override async void OnLoaded(RoutedEventArgs e)
      {
        base.OnLoaded(e);
        // Repeats the constructor's empty-folder check, so the message appears once the window has
        // loaded.
        if (SdkFrameworkFolders.UserSdkSharedFolder.Length == 0)
            await DesktopDialogs._g2603("The .NET Core shared assembly folder is not found");
      }

    private void PopulateDotNetCoreSDKBoxes()
      {
        // Both controls are cleared first, so the rebuilds after add or delete don't duplicate
        // entries.
        cboOptionalDotNetCoreProjectSDKs.Items.Clear();
        lsbDotNetCoreProjectSDKs.Items.Clear();
        System.Collections.Generic.List<DotNetCoreSDKItem> items = new System.Collections.Generic.List<DotNetCoreSDKItem>();
        foreach (string key in _sdks.Keys)
            {
                // The base SDK key is left out of both controls;
                // cmdAssembliesMicrosoftCoreSDK_Click gives it its own assemblies button.
                if (key != "Microsoft.NET.Sdk")
                    items.Add(new DotNetCoreSDKItem(key, _sdks[key]._g1817));
            }
        // Sorted by name, so both controls list the same SDKs in the same order whatever the
        // dictionary order is.
        items.Sort((DotNetCoreSDKItem x, DotNetCoreSDKItem y) => x.Name.CompareTo(y.Name));
        foreach (DotNetCoreSDKItem DotNetCoreSDKItem in items)
            {
                ComboBoxItem cboItem = new() { Content = DotNetCoreSDKItem._display, Tag = DotNetCoreSDKItem.Name };
                _ = cboOptionalDotNetCoreProjectSDKs.Items.Add(cboItem);
                // Restores the earlier choice by matching the remembered name against each item's
                // tag.
                if (_lastSelectedOptionalNetCoreSDKName == DotNetCoreSDKItem.Name)
                    cboOptionalDotNetCoreProjectSDKs.SelectedItem = cboItem;
                _ = lsbDotNetCoreProjectSDKs.Items.Add(new ListBoxItem { Content = DotNetCoreSDKItem._display, Tag = DotNetCoreSDKItem.Name });
            }
        // None is added last and is selected only when no SDK matched, e.g. when the remembered
        // name is empty or its SDK was deleted.
        ComboBoxItem cboNoneItem = new() { Content = "None", Tag = "None" };
        _ = cboOptionalDotNetCoreProjectSDKs.Items.Add(cboNoneItem);
        if (cboOptionalDotNetCoreProjectSDKs.SelectedItem == null)
            cboOptionalDotNetCoreProjectSDKs.SelectedItem = cboNoneItem;
      }

    public void cmdOK_Click(object sender, RoutedEventArgs e)
      {
        ConverterOptions._g1927(_sdks);
        // No selection or the None entry stores an empty optional SDK name; otherwise the item's
        // tag, which is the SDK key, is stored.
        if (cboOptionalDotNetCoreProjectSDKs.SelectedItem == null || ((ComboBoxItem)cboOptionalDotNetCoreProjectSDKs.SelectedItem).Content.ToString() == "None")
            ConverterOptions.SetOptionalSdkName("");
        else
            ConverterOptions.SetOptionalSdkName(((ComboBoxItem)cboOptionalDotNetCoreProjectSDKs.SelectedItem).Tag.ToString());
        ((LibraryTypes)LibraryTypes._g2258).Copyright_LorriVik_g136.RefreshCoreAssemblies();
        WindowResult = global::WindowResult.OK;
        Close();
      }

    public void cmdCancel_Click(object sender, RoutedEventArgs e)
      {
        Close();
      }

    public async void cmdHelp_Click(object sender, RoutedEventArgs e)
      {
        await new winHelp(Title, "For snippet and folder conversions, you can specify the .NET assemblies that the converter should resolve when interpreting the original code. "
                               + "The alternative would be to resolve all possible .NET system assemblies for snippet and folder conversions, but this would needlessly slow down the conversion "
                               + "(this isn't required for project conversions since the converter can acquire the referenced assemblies directly from the project file or from the assembly produced by the project)."
                               + "\n\n"
                               + "The Microsoft.NET.Sdk (Microsoft.NETCore.App folder) is always used with some pre-selected default assemblies, " +
                                 "but you can change the assemblies examined. You can optionally select an additional SDK and then choose assemblies to use from this SDK. " +
                                 "We offer a selection of a few built-in .NET Core SDKs, but you can add more to this list.").ShowDialog(this);
      }

    private void lsbDotNetCoreProjectSDKs_SelectionChanged(object sender, SelectionChangedEventArgs e)
       {
        // Delete is enabled whenever something is selected, but the delete handler acts only when
        // exactly one item is selected.
        cmdDeleteDotNetCoreProjectSDK.IsEnabled = lsbDotNetCoreProjectSDKs.SelectedItems.Count > 0;
       }

    private void cboOptionalDotNetCoreProjectSDKs_SelectionChanged(object sender, SelectionChangedEventArgs e)
       {
        // A null selection is ignored, so the remembered name and the button state stay as they
        // were.
        if (cboOptionalDotNetCoreProjectSDKs.SelectedItem != null)
          {
            _lastSelectedOptionalNetCoreSDKName = ((ComboBoxItem)cboOptionalDotNetCoreProjectSDKs.SelectedItem).Tag.ToString();
            // The assemblies button is enabled only for a real SDK, not for the None entry.
            cmdAssembliesOptionalDotNetCoreProjectSDK.IsEnabled = _lastSelectedOptionalNetCoreSDKName != "None";
          }
       }

    [SuppressMessage("Style", "VSTHRD100:Avoid async void methods", Justification = "We're implementing an event handler")]
    private async void cmdAddDotNetCoreProjectSDK_Click(object sender, RoutedEventArgs e)
      {
        // The add dialog receives the SDK names already listed.
        winDotNetSourceCoreSDK dialog = new((from ListBoxItem item in lsbDotNetCoreProjectSDKs.Items select item.Tag.ToString()).ToList());
        await dialog.ShowDialog(this);
        if (dialog.WindowResult == global::WindowResult.OK)
          {
            string newSDKName = dialog.NewSDKName;
            string newSDKFolder = dialog.NewSDKFolder;
            // When LastIndexOfSlash returns an index, only the text after it is kept as the
            // folder; e.g. an index of 3 in "a/b/Foo" leaves "Foo".
            int ndx = StringExtensions.LastIndexOfSlash(newSDKFolder, -1);
            if (ndx > -1)
                newSDKFolder = newSDKFolder[(ndx + 1)..];
            // Cuts the name at its first '/', e.g. "Some.Sdk/1.0" becomes "Some.Sdk".
            int ndx2 = newSDKName.IndexOf('/');
            if (ndx2 > -1)
                newSDKName = newSDKName[..ndx2];
            // Names that pass IsIdentifierOrDottedName are accepted at once, and the || skips the
            // prompt; any other name is added only if the user confirms.
            if (IdentifierScanning.IsIdentifierOrDottedName(newSDKName) || await DesktopDialogs.Copyright_LorriVik_g2606(this, $"{newSDKName} does not look like a typical shared .NET Core SDK (e.g., Microsoft.NET.Sdk). Continue?"))
              {
                // An existing key is kept unchanged, so re-adding a listed name does not replace
                // its folder; the boxes are rebuilt either way.
                if (!_sdks.ContainsKey(newSDKName))
                    _sdks.Add(newSDKName, new DotnetCoreSdkData(newSDKName, newSDKFolder));
                PopulateDotNetCoreSDKBoxes();
              }
          }
      }

    [SuppressMessage("Style", "VSTHRD100:Avoid async void methods", Justification = "We're implementing an event handler")]
    private async void cmdDeleteDotNetCoreProjectSDK_Click(object sender, RoutedEventArgs e)
       {
        if (lsbDotNetCoreProjectSDKs.SelectedItems.Count == 1)
          {
            string sdkName = ((ListBoxItem)lsbDotNetCoreProjectSDKs.SelectedItem).Tag.ToString();
            // These three entries cannot be removed; the handler returns after the message without
            // touching the dictionary.
            if (sdkName == "Microsoft.NET.Sdk - WindowsForms" ||
                sdkName == "Microsoft.NET.Sdk - WPF" ||
                sdkName == "Microsoft.NET.Sdk.Web")
              {
                await DesktopDialogs._g2603(this, "The SDK '" + sdkName + "' must remain in the SDK list.");
                return;
              }
            // If the removed SDK was the optional choice, the rebuild finds no matching tag and
            // selects None.
            if (_sdks.ContainsKey(sdkName))
                _ = _sdks.Remove(sdkName);
            PopulateDotNetCoreSDKBoxes();
          }
       }

    [SuppressMessage("Style", "VSTHRD100:Avoid async void methods", Justification = "We're implementing an event handler")]
    private async void cmdAssembliesOptionalDotNetCoreProjectSDK_Click(object sender, RoutedEventArgs e)
      {
        string sdkName = ((ListBoxItem)cboOptionalDotNetCoreProjectSDKs.SelectedItem).Tag.ToString();
        // The assembly picker opens only if the SDK key is still in the dictionary.
        if (_sdks.TryGetValue(sdkName, out DotnetCoreSdkData sdk))
            await new winDotNetSourceSelectAssemblies(sdkName, sdk).ShowDialog(this);
      }

    [SuppressMessage("Style", "VSTHRD100:Avoid async void methods", Justification = "We're implementing an event handler")]
    private async void cmdAssembliesMicrosoftCoreSDK_Click(object sender, RoutedEventArgs e)
      {
        // The picker for the base SDK opens only when its key is in the dictionary.
        if (_sdks.TryGetValue("Microsoft.NET.Sdk", out DotnetCoreSdkData sdk))
            await new winDotNetSourceSelectAssemblies("Microsoft.NET.Sdk", sdk).ShowDialog(this);
      }
  } 
