/*
 * Manages option sets saved as XML files in the data folder: InitializeOptions must run first,
 * since it sets the options and temp paths, hands the installed runtime versions to OptionSet and
 * then loads the saved file or falls back to defaults. Saving and loading go through OptionSet's
 * XML, and each LoadOptions call with a non-empty path first copies the current options file to a
 * weekday-named backup. SaveTempOptions and RestoreTempOptions bracket a temporary change by
 * saving, then reloading and deleting, a snapshot.
 */
#pragma warning disable

using System;
using System.Text;
using System.IO;

internal static class ApplicationOptions
{

    public const string OptionsExtension = ".opt";

    private static string optionsPath;

    private static string tempOptionsPath;

    public static void InitializeOptions()
    {
        DebugLog.Write("+ InitializeOptions");

        // Slashes in the product name become spaces so the name stays a single file name instead
        // of adding a directory level.
        string optFilename = (AppCore.CurrentProductName.Replace('/', ' ') + OptionsExtension);

        optionsPath = FileHelper.DataFolder + Path.DirectorySeparatorChar + optFilename;
        tempOptionsPath = FileHelper.DataFolder + Path.DirectorySeparatorChar + "temp.opt";

        string sharedFolder = RuntimeInfo.SharedFolder;

        string netRuntimeFolder = sharedFolder + Path.DirectorySeparatorChar + "Microsoft.NETCore.App";

        string winRuntimeFolder = sharedFolder + Path.DirectorySeparatorChar + "Microsoft.WindowsDesktop.App";

        string aspRuntimeFolder = sharedFolder + Path.DirectorySeparatorChar + "Microsoft.AspNetCore.App";

        // Each version is the folder's alphabetically last subdirectory, or empty when that
        // runtime's folder is absent.
        string netVersion = Directory.Exists(netRuntimeFolder) ? netRuntimeFolder.GetLastSubdirectoryAlphabetical() : "";

        string winVersion = Directory.Exists(winRuntimeFolder) ? winRuntimeFolder.GetLastSubdirectoryAlphabetical() : "";

        string aspVersion = Directory.Exists(aspRuntimeFolder) ? aspRuntimeFolder.GetLastSubdirectoryAlphabetical() : "";

        OptionSet.SetRuntimeVersions(sharedFolder, netVersion, winVersion, aspVersion);

        if (File.Exists(optionsPath))
        {
            LoadOptions(optionsPath, out _);
		}
        else
        {
            OptionSet.SetDefaults();
        }

        DebugLog.Write("- InitializeOptions");
    }

    public static void SaveTempOptions()
    {
        SaveOptions(tempOptionsPath);
    }

    public static void RestoreTempOptions()
    {
        if (File.Exists(tempOptionsPath))
        {
            LoadOptions(tempOptionsPath, out _);
            // Deleting the snapshot after loading makes a second restore do nothing.
            File.Delete(tempOptionsPath);
        }
    }

    public static bool ImportOptions(string path)
    {
        // Short-circuits: the file must exist and end in .opt, compared in lower case, before it
        // is loaded.
        return File.Exists(path) && path.ToLower().EndsWithText(OptionsExtension) && LoadOptions(path, out _);
    }

    public static void SaveOptions()
    {
        FileHelper.WriteText(optionsPath, OptionSet.Xml, Encoding.UTF8);
    }

    public static void SaveOptions(string path)
    {
        FileHelper.WriteText(path, OptionSet.Xml, Encoding.UTF8);
    }

    public static bool LoadOptions(string path, out bool changed)
    {
        changed = false;

        // An empty path returns false without making a backup.
        if (path.Length > 0)
        {
            MakeOptionsFileBackup();

            FileHelper.LoadText(path, out string xml);

            return OptionSet.Deserialize(xml, ref changed);
        }
        return false;
    }


    private static void MakeOptionsFileBackup()
    {
        DebugLog.Write("+ MakeOptionsFileBackup");

        if (File.Exists(optionsPath))
        {
            // Example: "App.opt" becomes "App - Monday.opt"; the copy overwrites, so one backup is
            // kept per weekday.
            string bufferPath = optionsPath.Replace(OptionsExtension, " - " + DateTime.Now.DayOfWeek.ToString() + OptionsExtension);

            File.Copy(optionsPath, bufferPath, true);
        }

        DebugLog.Write("- MakeOptionsFileBackup");
    }
}
