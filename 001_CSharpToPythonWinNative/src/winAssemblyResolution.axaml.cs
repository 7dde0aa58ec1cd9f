/*
 * Shows the referenced assemblies that could not be resolved, and lets the user pick a dll/exe for
 * one, ignore one for this run or for good, or ignore all. The constructor fills the list,
 * skipping ignored assemblies. Each item's Content holds the display name and its Tag holds the
 * asReference flag. Picking a file removes that entry and any other entry whose name.dll or
 * name.exe sits in the same folder, then passes them all to CustomAssemblyPath.ResolveAssemblies.
 * Every close goes through OnClosing, which decides ContinueWithConversion and may ask the user
 * first.
 */
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using CSharpToPythonLogic;
using CSharpToPythonLogic.ConvertProject;
using static CSharpToPythonLogic.ConstantsForAssemblies;
using static CSharpToPythonLogic.ConvertProject.Cinnamon;
namespace Dorbevo;

internal partial class winAssemblyResolution : Window
{
    /// <summary>
    /// Set only by the ignore-all button, so that OnClosing accepts the entries still listed
    /// without asking.
    /// </summary>
    bool _chosenToIgnoreAllAndContinue;
    /// <summary>
    /// Set after the yes/no answer, so the second Close that OnClosing issues passes straight
    /// through instead of asking again.
    /// </summary>
    bool _closeConfirmed;
    readonly string _sourceFolder;

    /// <summary>
    /// Only initializes the controls: the list stays empty and _sourceFolder stays null.
    /// </summary>
    public winAssemblyResolution()
    {
        InitializeComponent();
    }

    /// <summary>
    /// abortConversion ends up true only when the list is empty after filtering, because the input
    /// was empty or every assembly is on the ignored list.
    /// </summary>
    public winAssemblyResolution(string sourceFolder, string sourceFolderName, List<UnresolvedAssembly> unresolvedAssemblies, out bool abortConversion)
    {
        InitializeComponent();

        abortConversion = false;
        if (sourceFolderName.Length > 0)
        {
            Title += " in " + sourceFolderName;
        }
        
        lblIntro.Text = "Some referenced assemblies could not be resolved. For the best possible conversion, specify the path where " + AppCore.CurrentProductName + " can find the following assemblies referenced by the original project.";
        _sourceFolder = sourceFolder;

        foreach (UnresolvedAssembly ua in unresolvedAssemblies)
        {
            ua.ExtractValuesToDerivedClass(out string fullName, out string partialName, out bool asReference);
            if (CSharpLanguage.IsIgnoredAssembly(fullName))
            {
                continue;
            }
            // Prefers the full name, then the partial name. If both are empty, it falls back to
            // the empty full name and adds a blank item.
            string s;
            if (fullName.Length > 0)
            {
                s = fullName;
            }
            else if (partialName.Length > 0)
            {
                s = partialName;
            }
            else
            {
                s = fullName;
            }
            ListBoxItem lbiToAdd = new();
            lbiToAdd.Content = s;
            // Keeps the asReference flag so SelectPath can pass it on when it finds this assembly
            // next to a file the user picked.
            lbiToAdd.Tag = asReference;
            lsbUnresolved.Items.Add(lbiToAdd);
        }

        // A lone entry is preselected, so Select path and double-tap work without clicking it
        // first.
        if (lsbUnresolved.Items.Count == 1)
        {
            ((ListBoxItem)lsbUnresolved.Items[0]!).IsSelected = true;
        }
        else if (lsbUnresolved.Items.Count == 0)
        {
            abortConversion = true;
        }

        // Both ignore buttons stay disabled until SelectionChanged sees exactly one selected item.
        cmdIgnoreForAllConversions.IsEnabled = false;
        cmdIgnoreThisConversion.IsEnabled = false;
    }

    public bool ContinueWithConversion => _proceedWithConversion;

    private void cmdClose_Click(object? sender, RoutedEventArgs e)
    {
        Close();
    }

    private async void cmdAssemblyPath_Click(object? sender, RoutedEventArgs e)
    {
        await SelectPath();
    }

    private async void lsbUnresolved_DoubleTapped(object? sender, TappedEventArgs e)
    {
        await SelectPath();
    }

    /// <summary>
    /// Because this handler is async void, e.Cancel must be set before the await. The first close
    /// is cancelled, the question is asked, and then Close runs again with _closeConfirmed set.
    /// </summary>
    protected override async void OnClosing(WindowClosingEventArgs e)
    {
        base.OnClosing(e);
        if (_closeConfirmed)
        {
            return;
        }
        if (lsbUnresolved.Items.Count > 0)
        {
            if (_chosenToIgnoreAllAndContinue)
            {
                _proceedWithConversion = true;
            }
            else
            {
                e.Cancel = true;
                _proceedWithConversion = await Dialogs.YesOrNoDialog(this, "Some assemblies have not been resolved. Continue with the conversion anyway?");
                _closeConfirmed = true;
                Close();
            }
        }
        else
        {
            // An empty list means every assembly was addressed, so the conversion proceeds.
            _proceedWithConversion = true;
        }
    }

    /// <summary>
    /// Needs exactly one selected entry. The file the user picks resolves that entry, and its
    /// folder is also searched for the other entries.
    /// </summary>
    async Task SelectPath()
    {
        if (lsbUnresolved.SelectedItems!.Count != 1)
        {
            await Dialogs.InfoDialog(this, "Select an assembly.");
            lsbUnresolved.Focus();
            return;
        }
        List<FilePickerFileType> fileTypes = [];
        fileTypes.Add(new FilePickerFileType("Assemblies")
        {
            Patterns = ["*.dll", "*.exe"]
        });
        string folderName = await Utils.SelectFile("Select the dll/exe for the Assembly: " + ((ListBoxItem)lsbUnresolved.SelectedItems[0]!).Content?.ToString(), fileTypes, "", this);
        // An empty result from SelectFile means the user picked nothing, so nothing changes.
        if (folderName.Length > 0)
        {
            try
            {
                Cursor = new Cursor(StandardCursorType.Wait);
                ListBoxItem lbiClicked = (ListBoxItem)lsbUnresolved.SelectedItems[0]!;
                ClearAssemblyCache();
                // The picked file is always added with asReference false, whatever the entry's Tag
                // holds.
                List<CustomAssemblyReference> customAssemblyPathsFound = [new CustomAssemblyReference(folderName, false)];
                txtAssemblyPath.Text = folderName;
                lsbUnresolved.Items.Remove(lbiClicked);
                UserSettings.RecordAssemblyCustomPath(_sourceFolder, lbiClicked.Content!.ToString() ?? "", txtAssemblyPath.Text);
                // The folder of the picked file becomes the custom path, and the loop below uses
                // that same folder.
                CustomAssemblyPath.CustomPaths = Path.GetDirectoryName(folderName);
                string path = Path.GetDirectoryName(folderName)!;
                // The file name is built from the displayed text. For example, with entries "Foo"
                // and "Bar" and only Foo.dll in the folder, Foo is removed and i is decremented so
                // that Bar, which moves into slot i, is still checked. Bar stays listed.
                for (int i = 0; i < lsbUnresolved.Items.Count; i++)
                {
                    ListBoxItem lbi = (ListBoxItem)lsbUnresolved.Items[i]!;
                    string path1 = path + Path.DirectorySeparatorChar.ToString() + lbi.Content?.ToString() + ".dll";
                    if (File.Exists(path1))
                    {
                        customAssemblyPathsFound.Add(new CustomAssemblyReference(path1, (bool)lbi.Tag!));
                        lsbUnresolved.Items.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        string path2 = path + Path.DirectorySeparatorChar.ToString() + lbi.Content?.ToString() + ".exe";
                        if (File.Exists(path2))
                        {
                            customAssemblyPathsFound.Add(new CustomAssemblyReference(path2, (bool)lbi.Tag!));
                            lsbUnresolved.Items.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // Close is requested here, but the method still runs the resolution below. With
                // the list empty, OnClosing sets the result to proceed.
                if (lsbUnresolved.Items.Count == 0)
                {
                    await Dialogs.InfoDialog(this, "All assemblies have been addressed.");
                    Close();
                }

                if (customAssemblyPathsFound.Count > 0)
                {
                    CustomAssemblyPath.ResolveAssemblies(customAssemblyPathsFound, null);

                    // A non-empty error text after resolving is shown to the user as it stands.
                    if (ConstantsForAssemblies.CouldNotResolveError.Length > 0)
                    {
                        await Dialogs.InfoDialog(this, ConstantsForAssemblies.CouldNotResolveError);
                    }
                }
            }
            catch
            {
                // Any exception in the block, from the picker result through resolution, leads to
                // this generic message. The finally block still restores the cursor.
                await Dialogs.InfoDialog(this, "The assembly selected could not be resolved. See the help information on this dialog.");
            }
            finally
            {
                Cursor = Cursor.Default;
            }
        }
    }

    public async void cmdHelp_Click(object? sender, RoutedEventArgs e)
    {
        await new winHelp(Title, """
                               Assemblies referenced by projects are examined to determine the nature of the types and members within the assembly to improve the conversion quality.

                               During the project conversion process you may be prompted by the converter to find specific assemblies referenced by your project if they cannot otherwise be found by the converter.

                               If the converter does not resolve all assemblies, you can still continue the project conversion, but the conversion may not be optimal for code which references the unresolved assemblies. This just means that a few more manual adjustments may be required.

                               If the assembly does not require an install, you can forward it to us in a zip file to determine why it is not resolving.
                               """).ShowDialog(this);
    }

    /// <summary>
    /// Only removes the entry from this dialog; nothing is recorded.
    /// </summary>
    async void cmdIgnoreThisConversion_Click(object? sender, RoutedEventArgs e)
    {
        if (lsbUnresolved.SelectedItems!.Count != 1)
        {
            await Dialogs.InfoDialog(this, "Select an assembly.");
            lsbUnresolved.Focus();
            return;
        }

        lsbUnresolved.Items.RemoveAt(lsbUnresolved.SelectedIndex);
        if (lsbUnresolved.Items.Count == 0)
        {
            await Dialogs.InfoDialog(this, "All assemblies have been addressed.");
            Close();
        }

    }

    async void cmdIgnoreForAllConversions_Click(object? sender, RoutedEventArgs e)
    {
        if (lsbUnresolved.SelectedItems!.Count != 1)
        {
            await Dialogs.InfoDialog(this, "Select an assembly.");
            lsbUnresolved.Focus();
            return;
        }

        // Registers the displayed name through IgnoreThisNonResolvableAssembly before removing it
        // from the list.
        CSharpLanguage.IgnoreThisNonResolvableAssembly(((ListBoxItem)lsbUnresolved.SelectedItems[0]!).Content!.ToString()!);
        lsbUnresolved.Items.RemoveAt(lsbUnresolved.SelectedIndex);
        if (lsbUnresolved.Items.Count == 0)
        {
            await Dialogs.InfoDialog(this, "All assemblies have been addressed.");
            Close();
        }
    }

    /// <summary>
    /// Closes with entries possibly still listed. The flag makes OnClosing proceed without the
    /// prompt.
    /// </summary>
    private void cmdIgnoreAllAndContinue_Click(object? sender, RoutedEventArgs e)
    {
        _chosenToIgnoreAllAndContinue = true;
        Close();
    }

    private void lsbUnresolved_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        cmdIgnoreForAllConversions.IsEnabled = lsbUnresolved.SelectedItems!.Count == 1;
        cmdIgnoreThisConversion.IsEnabled = lsbUnresolved.SelectedItems!.Count == 1;
    }

    /// <summary>
    /// Starts true. Only a "no" answer in OnClosing sets it to false.
    /// </summary>
    private bool _proceedWithConversion = true;
}
