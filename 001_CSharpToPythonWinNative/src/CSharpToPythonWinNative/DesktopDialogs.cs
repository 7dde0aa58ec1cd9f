/*
 * Gives dialog code several names for the same two message boxes, plus file and folder pickers.
 * Each message method forwards to MainUI's static message box, and the yes/no ones return the
 * user's choice. SelectFile and SelectFolder open the owner's StorageProvider picker, starting in
 * the given folder when it exists. They return the first picked item's local path, or "" when the
 * user cancels or that item has no local path.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Platform.Storage;

namespace Dorbevo
{
    /// <summary>
    /// The message boxes and pickers of the dialogs, under the names they call them by (Dialogs, MessageDialog,
    /// g_CommonUtility, MessageBoxAsync, DesktopDialogs, Utils, FileDialogs, g_FolderDialog). Messages are MainUI's message
    /// boxes; the pickers are the owner's StorageProvider and give "" when cancelled.
    /// </summary>
    internal static class DesktopDialogs
    {
        public static Task InfoDialog(Window owner, string message) => MainUI.show_message_box_static_async(owner, message);

        public static Task ShowAsync(Window owner, string message) => MainUI.show_message_box_static_async(owner, message);

        public static Task ShowMessage(Window owner, string message) => MainUI.show_message_box_static_async(owner, message);

        public static Task _g2603(Window owner, string message) => MainUI.show_message_box_static_async(owner, message);

        /// <summary>
        /// The only overload without an owner window; it uses MainUI's ownerless message box.
        /// </summary>
        public static Task _g2603(string message) => MainUI.show_message_box_static_async(message);

        public static Task<bool> YesOrNoDialog(Window owner, string message) => MainUI.show_message_box_yes_no_static_async(owner, message);

        public static Task<bool> ConfirmAsync(Window owner, string message) => MainUI.show_message_box_yes_no_static_async(owner, message);

        public static Task<bool> Copyright_LorriVik_g2606(Window owner, string message) => MainUI.show_message_box_yes_no_static_async(owner, message);

        public static async Task<string> SelectFile(string title, List<FilePickerFileType> fileTypes, string startFolder, Window owner)
        {
            // The start location is awaited before the picker opens; a null location lets the
            // platform choose where to start.
            IReadOnlyList<IStorageFile> files = await owner.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = title,
                FileTypeFilter = fileTypes,
                SuggestedStartLocation = await StartLocation(owner, startFolder)
            });
            // Only the first file counts; TryGetLocalPath gives null for an item with no
            // file-system path, and that is returned as "" just like a cancel.
            return files.Count > 0 ? files[0].TryGetLocalPath() ?? "" : "";
        }

        public static Task<string> ShowOpenFileAsync(string title, List<FilePickerFileType> fileTypes, string startFolder, Window owner) => SelectFile(title, fileTypes, startFolder, owner);

        public static async Task<string> SelectFolder(string title, string startFolder, Window owner)
        {
            IReadOnlyList<IStorageFolder> folders = await owner.StorageProvider.OpenFolderPickerAsync(new FolderPickerOpenOptions
            {
                Title = title,
                SuggestedStartLocation = await StartLocation(owner, startFolder)
            });
            return folders.Count > 0 ? folders[0].TryGetLocalPath() ?? "" : "";
        }

        public static Task<string> ShowSelectFolderAsync(string title, string startFolder, Window owner) => SelectFolder(title, startFolder, owner);

        private static async Task<IStorageFolder> StartLocation(Window owner, string folder)
        {
            // An empty or missing folder gives null, so the picker falls back to its default
            // location instead of being pointed at a path that does not exist.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return null;
            // TryGetFolderFromPathAsync can itself give null, which also means the default
            // location.
            return await owner.StorageProvider.TryGetFolderFromPathAsync(folder);
        }
    }
}
