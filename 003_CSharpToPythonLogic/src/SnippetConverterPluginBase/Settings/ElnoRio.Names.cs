/// <summary>
/// The names the programs' files call the settings store by (SettingsStore, ProgrammingLanguageAppSettings,
/// EncodingSettings, the project converter's preferences; the desktop program's settings and UserSettings).
/// </summary>
static partial class ElnoRio
{
    public static string GetString(string key, string defaultValue) => GetSetting(key, defaultValue);
    public static void SetString(string key, string value) => SetSetting(key, value);
    public static string GetStringSetting(string key, string defaultValue) => GetSetting(key, defaultValue);
    public static void SetStringSetting(string key, string value) => SetSetting(key, value);
    public static bool GetBool(string key, bool defaultValue) => GetBoolSetting(key, defaultValue);
    public static void SetBool(string key, bool value) => SetBoolSetting(key, value);
    public static long GetLong(string key, long defaultValue) => GetLongSetting(key, defaultValue);
    public static void SetLong(string key, long value) => SetLongSetting(key, value);
    public static void Delete(string key) => RemoveSetting(key);
    public static int DefaultCodePage => InputFileEncodingDefault;
    public static bool WriteUtf8Bom => IncludeUtf8Bom;
    public static bool EmitUtf8Bom => IncludeUtf8Bom;
    public static bool _writeUtf8Bom => IncludeUtf8Bom;

    // The desktop program's names (settings, UserSettings).
    public static string get_string(string key, string defaultValue) => GetSetting(key, defaultValue);
    public static void set_string(string key, string value) => SetSetting(key, value);
    public static int get_int(string key, int defaultValue) => GetIntSetting(key, defaultValue);
    public static void set_int(string key, int value) => SetIntSetting(key, value);
    public static bool get_bool(string key, bool defaultValue) => GetBoolSetting(key, defaultValue);
    public static void set_bool(string key, bool value) => SetBoolSetting(key, value);
    public static float GetFloat(string key, float defaultValue) => GetFloatSetting(key, defaultValue);
    public static void SetFloat(string key, float value) => SetFloatSetting(key, value);
    public static void RecordAssemblyCustomPath(string sourceFolder, string assemblyName, string path) => AddResolvedAssembly(sourceFolder, assemblyName, path);

    /// <summary>
    /// Records a folder conversion: its counts in the history, the folders among the recent ones.
    /// </summary>
    public static void RecordConversion(string sourceFolder, string targetFolder, int notes, int warnings, int tasks)
    {
        AddHistoryItem(sourceFolder, targetFolder, notes, warnings, tasks);
        AddRecentFolder(sourceFolder, targetFolder);
    }

    /// <summary>
    /// Records a project conversion: its counts in the history, the project among the recent ones.
    /// </summary>
    public static void WriteCountsToUserPreferences(string projectFilePath, string targetFolder, int notes, int warnings, int tasks)
    {
        AddHistoryItem(projectFilePath, targetFolder, notes, warnings, tasks);
        AddRecentProject(projectFilePath, targetFolder);
    }
}
