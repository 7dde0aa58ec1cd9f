/*
 * Entry points for showing the program's dialogs: a wait dialog tied to the metadata-reference
 * thread, a factory that builds each options window from its title, and info, error and yes/no
 * message boxes. Every dialog is shown modally, over either a given owner or winmain_instance. The
 * overloads without an owner need winmain_instance to be set first; while it is null they return
 * at once or answer false. Message boxes load their icon on each call through
 * GuiUtilities.LoadImage, and the yes/no answer is read from the dialog once it has closed.
 */
using System;
using System.Reflection;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using System.Threading.Tasks;
using Avalonia.Data;

namespace Dorbevo
{
    internal static class MainUI
    {
        /// <summary>
        /// Holds the main window so that static code can own modal dialogs; it stays null until
        /// assigned, and several methods here check for that.
        /// </summary>
        public static winMain winmain_instance { get; set; } //Need to do this because the main window isn't shown modally.

        /// <summary>
        /// The wait window is handed MetadataReferenceExtensions.WaitForThreadFinishTaskAsync to
        /// run, and awaiting ShowDialog keeps this call pending as long as the dialog stays open.
        /// </summary>
        public static async Task showWaitForMetadataRefThreadDialog()
        {
            winWait wait = new winWait(uiMessages.MessageWaitingForMetadataRefThread, "", false,
                MetadataReferenceExtensions.WaitForThreadFinishTaskAsync);
            await wait.ShowDialog(winmain_instance);
        }

        /// <summary>
        /// Builds and shows the same wait dialog over winmain_instance, with the same message and
        /// task.
        /// </summary>
        public static async Task showWaitForMetadataRefThreadDialogOnAvaloniaUIThread()
        {
            winWait wait = new winWait(uiMessages.MessageWaitingForMetadataRefThread, "", false,
                MetadataReferenceExtensions.WaitForThreadFinishTaskAsync);
            await wait.ShowDialog(winmain_instance);
        }

        /// <summary>
        /// Maps a window title to a new options window. The title must match a case exactly, and an
        /// unknown title returns null, so callers need a null check. selectedProjectRow is passed
        /// only to the naming-convention and white-space windows and defaults to -1.
        /// </summary>
        public static Window getInstance(string windowTitle, int selectedProjectRow = -1)
        {
            switch (windowTitle)
            {
                case "Custom String Replacements":
                    return new winCustomStringReplacements();
                case "Additions and Omissions":
                    return new winAdditionsAndOmissions();
                case "Type and Member Replacements":
                    return new winTypeAndMemberReplacements();
                case "Naming Conventions":
                    return new winNamingConventions(selectedProjectRow);
                case "White Space Formatting Options":
                    return new winWhiteSpaceFormatting(selectedProjectRow);
                case "Conversion Message Options":
                    return new winMessageActivation();
                case "Project Conversion Groups":
                    return new winDotNetSourceProjectGroups();
                case "Snippet and Folder Conversion Assemblies":
                    return new winDotNetSourceSnippetAndFolderAssemblies();
                case "Assumed Imported Namespaces for Snippets":
                    string infoMessage;
                    // Only the info text depends on the source language: the VB form speaks of
                    // 'Imports' directives, the other of 'using' directives.
                    if (!csUtilities.vb)
                        infoMessage = "You can specify namespaces that you would like the snippet converter to assume are available when interpreting the original code. The snippet converter will then convert as if the snippet contained the corresponding 'using' directives.";
                    else
                        infoMessage = "You can specify namespaces that you would like the snippet converter to assume are available when interpreting the original code. The snippet converter will then convert as if the snippet contained the corresponding 'Imports' directives.";
                    return new winSimpleStringList(new SimpleStringListParameters(settingBindings.DotNetSourceAssumedNamespaces, "Assumed Imported Namespaces for Snippets",
                        "Assumed imported namespaces", engine.canned_namespaces.ToList(), //make a copy - it's a static
                        infoMessage, "Add Assumed Imported Namespace", "Namespace"));
                case "Ignored Assemblies for Project Conversion":
                    string infoMessageB;
                    // C# and Java sources can also be converted as a folder, so their text
                    // mentions folders; other source kinds mention projects only.
                    if (csUtilities.csharp || csUtilities.java)
                    {
                        infoMessageB = "These are non-system assemblies that you choose to ignore when converting a project or folder.";
                    }
                    else
                    {
                        infoMessageB = "These are non-system assemblies that you choose to ignore when converting a project.";
                        }
                    infoMessageB += " It could be that you're converting projects where you don't have all the referenced assemblies." +
                        " If an assembly is in this list, then you will not be prompted for the location of the assembly if it isn't found by the converter." +
                        " The other way that an assembly can be on this list is if you choose \"Ignore - All Conversions\" on the assembly resolution dialog, which the converter will normally show if it can't find one or more assemblies.";
                    // The default list handed to the window is a ToList copy of
                    // engine.MetadataReferenceElementsToIgnore, with the combined info text.
                    return new winSimpleStringList(new SimpleStringListParameters(settingBindings.DotNetSourceIgnoredAssemblies, "Ignored Assemblies for Project Conversion",
                        "Ignored assemblies", engine.MetadataReferenceElementsToIgnore.ToList(), infoMessageB,
                        "Add Ignored Assembly", "Assembly"));
                case "Miscellaneous Options":
                    return new winMiscOptions();
                default:
                    return null;
            }
        }

        public static async Task show_message_box_static_async(Window owner, string message)
        {
            // The owner is the window that stays blocked while the box is open; the box uses the
            // info icon.
            winMessageBoxSimple messageBox = new winMessageBoxSimple(message, GuiUtilities.LoadImage("icons8-info-48.png"));
            await messageBox.ShowDialog(owner);
        }

        public static async Task show_message_box_static_async(string message)
        {
            // With no main window set there is nothing to own the box, so the message is dropped
            // without being shown.
            if (MainUI.winmain_instance == null)
                return;
            winMessageBoxSimple messageBox = new winMessageBoxSimple(message, GuiUtilities.LoadImage("icons8-info-48.png"));
            await messageBox.ShowDialog(MainUI.winmain_instance);
        }

        public static async Task show_message_box_static_error_async(Window owner, string message)
        {
            winMessageBoxSimple messageBox = new winMessageBoxSimple(message, GuiUtilities.LoadImage("icons8-cancel-48.png"));
            await messageBox.ShowDialog(owner);
        }

        /// <summary>
        /// Builds the error report from the build date, then the exception message (or "null" when
        /// e is null), then the startup sequence only when it is non-empty. startupSequence itself
        /// must not be null, because its Length is read.
        /// </summary>
        public static async Task show_message_box_static_error_async(Window owner, Exception e, string startupSequence)
        {
            string output = "Build date: " + AppCore.BuildDate.ToString();
            output = output + "\r\n\r\nException: " + (e == null ? "null" : e.Message);
            if (startupSequence.Length > 0)
                output = output + "\r\n\r\nStartup sequence:\r\n" + startupSequence;
            winMessageBoxSimple messageBox = new winMessageBoxSimple(output, GuiUtilities.LoadImage("icons8-cancel-48.png"));
            await messageBox.ShowDialog(owner);
        }

        public static async Task<bool> show_message_box_yes_no_static_async(Window owner, string mdi)
        {
            winMessageBoxYesNo messageBox = new winMessageBoxYesNo(mdi, true);
            await messageBox.ShowDialog(owner);
            // The answer is read only after ShowDialog completes, that is, once the dialog has
            // closed.
            return messageBox._answeredYes;
        }
        public static async Task<bool> show_message_box_yes_no_static_async(string mdi)
        {
            // Without a main window no box can be shown, and the question counts as answered No.
            if (MainUI.winmain_instance == null)
                return false;
            winMessageBoxYesNo messageBox = new winMessageBoxYesNo(mdi, true);
            await messageBox.ShowDialog(MainUI.winmain_instance);
            return messageBox._answeredYes;
        }
    }

}
