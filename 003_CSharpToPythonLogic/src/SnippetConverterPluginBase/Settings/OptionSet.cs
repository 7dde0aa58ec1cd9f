using System.IO;

/// <summary>
/// The conversion options (the engine's ConverterOptions) as the options files of both programs read and write them.
/// </summary>
internal static class OptionSet
{
    /// <summary>
    /// Gives the options the .NET runtime folders: the "shared" folder and the version folder of each framework found
    /// there (an empty version for a framework that is not installed).
    /// </summary>
    public static void SetRuntimeVersions(string sharedFolder, string netVersion, string windowsDesktopVersion, string aspNetCoreVersion)
    {
        if (!Directory.Exists(sharedFolder))
        {
            sharedFolder = "";
        }
        ConverterOptions.SetDotNetFolders(sharedFolder,
            FrameworkFolder(sharedFolder, ConverterOptions.CoreFrameworkName, netVersion),
            FrameworkFolder(sharedFolder, ConverterOptions.WindowsDesktopFrameworkName, windowsDesktopVersion),
            FrameworkFolder(sharedFolder, ConverterOptions.AspNetCoreFrameworkName, aspNetCoreVersion));
    }

    public static void SetDefaults()
    {
        ConverterOptions.SetDefaults();
    }

    public static string Xml => ConverterOptions.OptionsXml;

    /// <summary>
    /// Reads options from the XML of an options file; <paramref name="changed"/> is set when the text is not in the
    /// options format, so the options in use are not the file's.
    /// </summary>
    public static bool Deserialize(string xml, ref bool changed)
    {
        bool imported = ConverterOptions.ImportFromXml(xml, out bool badOptions);
        changed = changed || badOptions;
        return imported;
    }

    private static string FrameworkFolder(string sharedFolder, string frameworkName, string version)
    {
        if (sharedFolder.Length == 0 || version.Length == 0)
        {
            return "";
        }
        return Path.Combine(sharedFolder, frameworkName, version);
    }
}
