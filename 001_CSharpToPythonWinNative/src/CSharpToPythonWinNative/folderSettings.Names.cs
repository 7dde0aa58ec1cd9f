namespace Dorbevo
{
    // The names the dialogs call the last folders by (FolderHistory, g_DataCache).
    internal static partial class folderSettings
    {
        public static string SourceRootFolder => LastSourceFolder;

        public static string LastFolder => LastTargetFolder;
    }
}
