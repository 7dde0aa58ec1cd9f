/*
 * Keeps user settings in memory and persists them to a per-product settings file as hand-built XML
 * text. The static constructor runs once before first use: it backs up any existing file, reads
 * it, and parses each section into the one shared SettingsStore. Public getters and setters change
 * only that in-memory store, and nothing reaches disk until Save rebuilds the whole document from
 * every section. The simple key/value settings hold string text, and the typed accessors convert
 * on each read. History, recent folders, recent projects and resolved assemblies each have their
 * own writer, importer and add method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

static partial class ElnoRio
{
    /// <summary>
    /// Extension of the settings file. MakeUserSettingsBackup also uses it to build the backup
    /// name.
    /// </summary>
    const string UserSettingsFileExtension = ".usr";
    /// <summary>
    /// Extra ResolvedAssemblies key. AddResolvedAssembly puts every assembly it is given into this
    /// list, whatever the platform, and GetResolvedAssemblyPath searches it when the platform's own
    /// list has no match.
    /// </summary>
    const string LastUsedKey = "lastused";
    /// <summary>
    /// Upper bound used when trimming recent projects and folders and when rebuilding them from
    /// History.
    /// </summary>
    const int MaxRecentItems = 10;
    /// <summary>
    /// Single store shared by every static member. All reads, writes and imports go through this
    /// instance.
    /// </summary>
    static readonly SettingsStore settings = new();
    /// <summary>
    /// Set once in the static constructor. Save and MakeUserSettingsBackup depend on it.
    /// </summary>
    static readonly string userSettingsFilePath;
    const string BypassUpgradeNotificationKey = "bypass_upgrade_notification";
    const string DefaultFileEncodingInitializedKey = "default_file_encoding_initialized";
    /// <summary>
    /// Default for InputFileEncodingDefault when no value is stored.
    /// </summary>
    public const int Utf8CodePage = 65001;
    public const int Windows1252CodePage = 1252;
    const string InputFileEncodingDefaultKey = "input_file_encoding_default";
    const string IncludeUtf8BomKey = "include_utf8_bom";
    const string RecordConversionProcessKey = "record_conversion_process";
    const string RecordLastLinesParsedKey = "record_last_lines_parsed";
    /// <summary>
    /// Loading happens here and not lazily, so the first access to any member pays for reading the
    /// file.
    /// </summary>
    static ElnoRio()
    {
        ProgramLog.Write("+ ElnoRio constructor");   
        // Slashes in the product name become spaces so they are not read as directory separators.
        // For example, a product named "A/B" gives "<ProductFolder><sep>A B.usr".
        userSettingsFilePath = ApplicationConsoleCommon.ProductFolder + Path.DirectorySeparatorChar + AppCore.CurrentProductName.Replace('/',' ') + UserSettingsFileExtension;
        if (File.Exists(userSettingsFilePath))
        {
            // The backup is taken before parsing, so a copy of the file as it was on disk survives
            // even if the import fails partway.
            MakeUserSettingsBackup();
            string contents;
            ApplicationConsoleCommon.ReadFileAsUtf8(userSettingsFilePath, out contents);
            ImportFromXml(contents);
        }
        // Must run after ImportFromXml so that ProgramLog is configured with the loaded values and
        // not the built-in defaults of false.
        ProgramLog.Configure(RecordConversionProcess, RecordLastLinesParsed);
        ProgramLog.Write("- ElnoRio constructor");      
    }
    /// <summary>
    /// Writes the complete document from current memory, replacing the file. No method in this
    /// class calls it, so in-memory changes are lost unless it is called.
    /// </summary>
    public static void Save()
    {
        ApplicationConsoleCommon.WriteFile(userSettingsFilePath, UserSettingsXml, Encoding.UTF8);
    }
    /// <summary>
    /// Any exception thrown by a section importer is caught and logged here. Sections imported
    /// before the failure keep their new data, and later sections keep whatever they held before.
    /// </summary>
    static void ImportFromXml(string content)
    {
        ProgramLog.Write("+ ElnoRio.ImportFromXml");
        try
        {
            // If the root tag is missing, no section is imported and every setting keeps its
            // in-memory default.
            if (content.Contains("<user_settings>"))
            {
                ImportSimpleSettings(content);
                // History must be imported before recent folders and projects, because those two
                // importers rebuild their lists from History when their own section is absent.
                ImportHistoryItems(content);
                ImportRecentFolders(content);
                ImportRecentProjects(content);
                ImportResolvedAssemblies(content);
            }
            ProgramLog.Write("- ElnoRio.ImportFromXml");
        }
        catch (Exception e)
        {
            ProgramLog.Write("- ElnoRio.ImportFromXml - exception: " + e.Message);
        }
    }
    /// <summary>
    /// Each section's text begins with a line break. The order of sections does not matter when
    /// reading back, because every importer searches for its own tags. The resolved assemblies
    /// section comes last, so its "&lt;source&gt;" search never meets the "&lt;source&gt;" elements
    /// inside recent items.
    /// </summary>
    static string UserSettingsXml =>
        "<user_settings>" + SimpleSettingsXml + "\r\n" +
        RecentFoldersXml + "\r\n" +
        RecentProjectsXml + "\r\n" +
        HistoryItemsXml + "\r\n" +
        ResolvedAssembliesXml + "\r\n" +
        "</user_settings>";
    static void MakeUserSettingsBackup()
    {
        ProgramLog.Write("+ MakeUserSettingsBackup");
        if (File.Exists(userSettingsFilePath))
        {
            // "Name.usr" becomes "Name - Bak.usr". Passing true to Copy overwrites the earlier
            // backup, so only the copy taken at the latest load is kept.
            string backupFileName = userSettingsFilePath.Replace(UserSettingsFileExtension, " - Bak" + UserSettingsFileExtension);
            File.Copy(userSettingsFilePath, backupFileName, true);
        }
        ProgramLog.Write("- MakeUserSettingsBackup");
    }
    public static bool BypassUpgradeNotification
    {
        get { return GetBoolSetting(BypassUpgradeNotificationKey, false); }
        set { SetBoolSetting(BypassUpgradeNotificationKey, value); }
    }
    /// <summary>
    /// The default is returned only when the key is absent. A key stored with an empty value
    /// returns the empty string.
    /// </summary>
    public static string GetSetting(string key, string defaultValue)
    {
        if (settings.SimpleSettings.TryGetValue(key, out string? value))
        {
            return value;
        }
        return defaultValue;
    }
    public static bool GetBoolSetting(string key, bool defaultValue)
    {
        // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
        // FormatException for other stored text.
        return Convert.ToBoolean(GetSetting(key, defaultValue ? "true" : "false"));
    }
    public static int GetIntSetting(string key, int defaultValue)
    {
        // The default goes through a string so one lookup path serves all types. Stored text that
        // is not an integer makes int.Parse throw.
        return int.Parse(GetSetting(key, defaultValue.ToString()));
    }
    public static long GetLongSetting(string key, long defaultValue)
    {
        return long.Parse(GetSetting(key, defaultValue.ToString()));
    }
    public static float GetFloatSetting(string key, float defaultValue)
    {
        // Both ToString in the setter and Convert.ToSingle here use the current culture, so a
        // value written under one decimal separator may not parse under another.
        return Convert.ToSingle(GetSetting(key, defaultValue.ToString()));
    }
    /// <summary>
    /// Inserts a new key or overwrites an existing one. Values are kept as plain strings.
    /// </summary>
    public static void SetSetting(string key, string value)
    {
        if (settings.SimpleSettings.ContainsKey(key))
        {
            settings.SimpleSettings[key] = value;
        }
        else
        {
            settings.SimpleSettings.Add(key, value);
        }
    }
    public static void SetBoolSetting(string key, bool value)
    {
        SetSetting(key, value ? "true" : "false");
    }
    public static void SetIntSetting(string key, int value)
    {
        SetSetting(key, value.ToString());
    }
    public static void SetLongSetting(string key, long value)
    {
        SetSetting(key, value.ToString());
    }
    public static void SetFloatSetting(string key, float value)
    {
        SetSetting(key, value.ToString());
    }
    /// <summary>
    /// Removing a missing key does nothing.
    /// </summary>
    public static void RemoveSetting(string key)
    {
        if (settings.SimpleSettings.ContainsKey(key))
        {
            settings.SimpleSettings.Remove(key);
        }
    }
    public static bool DefaultFileEncodingInitialized
    {
        get { return GetBoolSetting(DefaultFileEncodingInitializedKey, false); }
        set { SetBoolSetting(DefaultFileEncodingInitializedKey, value); }
    }
    public static int InputFileEncodingDefault
    {
        get { return GetIntSetting(InputFileEncodingDefaultKey, Utf8CodePage); }
        set { SetIntSetting(InputFileEncodingDefaultKey, value); }
    }
    /// <summary>
    /// A stored value always wins. The fallback is false when ProductFileType.TargetIsJava or
    /// ProductFileType.IsCSharpToJava is true, and true otherwise.
    /// </summary>
    public static bool IncludeUtf8Bom
    {
        get
        {
            if (ProductFileType.TargetIsJava)
                return GetBoolSetting(IncludeUtf8BomKey, false);
            else if (ProductFileType.IsCSharpToJava)
                return GetBoolSetting(IncludeUtf8BomKey, false);
            return GetBoolSetting(IncludeUtf8BomKey, true); 
        }
        set { SetBoolSetting(IncludeUtf8BomKey, value); }
    }
    public static bool RecordConversionProcess
    {
        get { return GetBoolSetting(RecordConversionProcessKey, false); }
        set { SetBoolSetting(RecordConversionProcessKey, value); }
    }
    public static bool RecordLastLinesParsed
    {
        get { return GetBoolSetting(RecordLastLinesParsedKey, false); }
        set { SetBoolSetting(RecordLastLinesParsedKey, value); }
    }
    /// <summary>
    /// Keys are sorted before writing, so the same settings always give the same text.
    /// </summary>
    static string SimpleSettingsXml
    {
        get
        {
            var userSettings = new System.Text.StringBuilder();
            userSettings.Append("\r\n  <simple_settings>");
            if (settings.SimpleSettings.Count > 0)
            {
                var keysList = settings.SimpleSettings.Keys.ToList();
                keysList.Sort();
                foreach (var key in keysList)
                {
                    // The normalized name is used for both tags, and ImportSimpleSettings takes
                    // the tag name as the key. A key that normalization changes therefore comes
                    // back under the normalized name after a reload.
                    var normalizedKeyName = OutputText.ValidXmlElementName(key);
                    userSettings.Append("\r\n" + "    <" + normalizedKeyName + ">" + settings.SimpleSettings[key] +
                        "</" + normalizedKeyName + ">");
                }
            }
            userSettings.Append("\r\n  </simple_settings>");
            return userSettings.ToString();
        }
    }
    /// <summary>
    /// Walks the section one element at a time by scanning for '&lt;'. It takes the text up to the
    /// next '&gt;' as the name and the text up to the matching closing tag as the value.
    /// </summary>
    static void ImportSimpleSettings(string content)
    {
        // The dictionary is replaced before the section is searched, so a file without a
        // simple_settings section leaves no simple settings at all.
        settings.SimpleSettings = [];

        var startIndex = StringExtensions._g843(content, "<simple_settings>");
        if (startIndex > -1)
        {
            var endIndex = StringExtensions._g843(content, "</simple_settings", startIndex);
            if (endIndex > -1)
            {
                int nameStart, nameEnd, valueEnd;
                var name = ""; var value = "";
                // The search starts one character past the section's opening tag, so that tag's
                // own '<' is skipped.
                nameStart = content.IndexOf('<', startIndex + 1);
                // The loop stops once the next '<' reaches the position found for
                // "</simple_settings".
                while (nameStart > -1 && nameStart < endIndex)
                {
                    nameEnd = content.IndexOf('>', nameStart);
                    name = content.Substring(nameStart + 1, (nameEnd - nameStart) - 1);
                    name = name.Trim();
                    valueEnd = StringExtensions._g843(content, "</" + name + ">", nameEnd);
                    if (valueEnd > -1 && valueEnd < endIndex)
                    {
                        // A closing tag that starts right after the opening '>' means an empty
                        // element, as in "<k></k>", which gives "".
                        if (valueEnd == nameEnd + 1)
                            value = "";
                        else
                            value = content.Substring(nameEnd + 1, valueEnd - (nameEnd + 1));
                        // If the same key appears twice, the first value is kept and later ones
                        // are ignored.
                        if (!settings.SimpleSettings.ContainsKey(name))
                            settings.SimpleSettings.Add(name, value);
                        // Jumps past the closing tag's '<'. If "</a>" is found at 20, nameStart
                        // becomes 21 and the next search starts at 22. When no closing tag is
                        // found, nameStart stays put and the scan moves on to the next '<'.
                        nameStart = valueEnd + name.Length;
                    }
                    nameStart = content.IndexOf('<', nameStart + 1);
                }
            }
        }
    }
    /// <summary>
    /// Writes one source block per key, including the LastUsedKey list. Keys with an empty list are
    /// left out, and blocks and assemblies are separated by blank lines.
    /// </summary>
    static string ResolvedAssembliesXml
    {
        get
        {
            var output = new System.Text.StringBuilder();
            output.Append("\r\n  <resolved_assemblies>");
            var firstOne = true;
            foreach (var sourcePlatformName in settings.ResolvedAssemblies.Keys)
            {
                if (settings.ResolvedAssemblies[sourcePlatformName].Count > 0)
                {
                    if (!firstOne)
                        output.Append("\r\n");
                    else
                        firstOne = false;
                    output.Append("\r\n" + "    <source>");
                    output.Append("\r\n" + "      <source_name>" + sourcePlatformName + "</source_name>");
                    output.Append("\r\n" + "      <assemblies>");
                    var firstAssembly = true;
                    foreach (var assembly in settings.ResolvedAssemblies[sourcePlatformName])
                    {
                        if (!firstAssembly)
                            output.Append("\r\n");
                        else
                            firstAssembly = false;
                        output.Append("\r\n" + "        <assembly_info>");
                        output.Append("\r\n" + "          <assembly_name>" + assembly._name + "</assembly_name>");
                        output.Append("\r\n" + "          <assembly_path>" + assembly.AssemblyPath + "</assembly_path>");
                        output.Append("\r\n" + "        </assembly_info>");
                    }
                    output.Append("\r\n" + "      </assemblies>");
                    output.Append("\r\n" + "    </source>");
                }
            }
            output.Append("\r\n  </resolved_assemblies>");
            return output.ToString();
        }
    }
    /// <summary>
    /// The existing entries are cleared only after both section tags are found, so a missing or
    /// truncated section leaves the current map unchanged.
    /// </summary>
    static void ImportResolvedAssemblies(string content)
    {
        var startIndex = StringExtensions._g843(content, "<resolved_assemblies>");
        if (startIndex > -1)
        {
            var endIndex = StringExtensions._g843(content, "</resolved_assemblies", startIndex);
            if (endIndex > -1)
            {
                var sourceStartIndex = startIndex;
                int sourceEndIndex;
                settings.ResolvedAssemblies.Clear();
                sourceStartIndex = StringExtensions._g843(content, "<source>", sourceStartIndex + 1);
                while (sourceStartIndex > -1 && sourceStartIndex < endIndex)
                {
                    sourceEndIndex = StringExtensions._g843(content, "</source>", sourceStartIndex);
                    // An unclosed source ends the scan. Sources already read are kept.
                    if (sourceEndIndex == -1) break;
                    var sourcePlatformName = OutputText.XmlElementValue(content, "source_name", sourceStartIndex, sourceEndIndex);
                    // Dictionary.Add throws on a repeated source_name. ImportFromXml catches that,
                    // and the entries read before it stay in place.
                    settings.ResolvedAssemblies.Add(sourcePlatformName, []);
                    // The search for assembly_info starts inside this source and stops at
                    // sourceEndIndex, so assemblies are never attached to the wrong source.
                    var assemblyStartIndex = StringExtensions._g843(content, "<assembly_info>", sourceStartIndex + 1);
                    int assemblyEndIndex;
                    while (assemblyStartIndex > -1 && assemblyStartIndex < sourceEndIndex)
                    {
                        assemblyEndIndex = StringExtensions._g843(content, "</assembly_info>", assemblyStartIndex);
                        if (assemblyEndIndex == -1) break;
                        var name = OutputText.XmlElementValue(content, "assembly_name", assemblyStartIndex, assemblyEndIndex);
                        var path = OutputText.XmlElementValue(content, "assembly_path", assemblyStartIndex, assemblyEndIndex);
                        settings.ResolvedAssemblies[sourcePlatformName].Add(new AssemblyInfo(name, path));
                        // The next search starts after the closing tag just handled. The following
                        // source uses the same pattern.
                        assemblyStartIndex = assemblyEndIndex;
                        assemblyStartIndex = StringExtensions._g843(content, "<assembly_info>", assemblyStartIndex + 1);
                    }
                    sourceStartIndex = sourceEndIndex;
                    sourceStartIndex = StringExtensions._g843(content, "<source>", sourceStartIndex + 1);
                }
            }
        }
    }
    /// <summary>
    /// Records the path for a name under the given platform and again under LastUsedKey. In each
    /// list, the first entry with the same name is removed and the new one is appended, so a name
    /// keeps at most one entry per list.
    /// </summary>
    public static void AddResolvedAssembly(string sourcePlatformName, string name, string path)
    {
        // TryAdd creates an empty list the first time a platform is seen and leaves an existing
        // list alone.
        settings.ResolvedAssemblies.TryAdd(sourcePlatformName, []);
        var currentAssembly = new AssemblyInfo(name, path);
        if (!settings.ResolvedAssemblies[sourcePlatformName].Contains(currentAssembly))
        {
            AssemblyInfo? assemblyToRemove = null;
            var found = false;
            foreach (var assembly in settings.ResolvedAssemblies[sourcePlatformName])
            {
                if (assembly._name == name)
                {
                    assemblyToRemove = assembly;
                    found = true;
                    break;
                }
            }
            if (found)
                settings.ResolvedAssemblies[sourcePlatformName].Remove(assemblyToRemove!);
            settings.ResolvedAssemblies[sourcePlatformName].Add(currentAssembly);
        }
        // The same replace-by-name step is repeated on the shared LastUsedKey list.
        settings.ResolvedAssemblies.TryAdd(LastUsedKey, []);
        if (!settings.ResolvedAssemblies[LastUsedKey].Contains(currentAssembly))
        {
            AssemblyInfo? assemblyToRemove = null;
            var found = false;
            foreach (var assembly in settings.ResolvedAssemblies[LastUsedKey])
            {
                if (assembly._name == name)
                {
                    assemblyToRemove = assembly;
                    found = true;
                    break;
                }
            }
            if (found)
                settings.ResolvedAssemblies[LastUsedKey].Remove(assemblyToRemove!);
            settings.ResolvedAssemblies[LastUsedKey].Add(currentAssembly);
        }
    }
    /// <summary>
    /// Returns the first match by name in the platform's list. Failing that, it returns the first
    /// match in the LastUsedKey list, so a path resolved under another platform can be reused.
    /// Returns "" when neither list has the name.
    /// </summary>
    public static string GetResolvedAssemblyPath(string sourcePlatformName, string name)
    {
        if (settings.ResolvedAssemblies.ContainsKey(sourcePlatformName))
        {
            foreach (var assembly in settings.ResolvedAssemblies[sourcePlatformName])
            {
                if (assembly._name == name)
                    return assembly.AssemblyPath;
            }
        }
        if (settings.ResolvedAssemblies.ContainsKey(LastUsedKey))
        {
            foreach (var assembly in settings.ResolvedAssemblies[LastUsedKey])
            {
                if (assembly._name == name)
                    return assembly.AssemblyPath;
            }
        }
        return "";
    }
    /// <summary>
    /// Dates are stored as DateTime ticks, which ImportRecentProjects reads back with
    /// long.TryParse.
    /// </summary>
    static string RecentProjectsXml
    {
        get
        {
            var output = new System.Text.StringBuilder();
            output.Append("\r\n  <most_recent_projects_or_solutions_converted>");
            if (settings.RecentProjects.Count > 0)
            {
                var firstOne = true;
                foreach (var x in settings.RecentProjects)
                {
                    if (!firstOne)
                        output.Append("\r\n");
                    else
                        firstOne = false;
                    output.Append("\r\n" + "    <item>");
                    output.Append("\r\n" + "      <source>" + x._g2699 + "</source>");
                    output.Append("\r\n" + "      <target>" + x._g2700 + "</target>");
                    output.Append("\r\n" + "      <conversion_date_ticks>" + x._g2698.Ticks.ToString() + "</conversion_date_ticks>");
                    output.Append("\r\n" + "    </item>");
                }
            }
            output.Append("\r\n  </most_recent_projects_or_solutions_converted>");
            return output.ToString();
        }
    }
    static void ImportRecentProjects(string content)
    {
        var startIndex = StringExtensions._g843(content, "<most_recent_projects_or_solutions_converted>");
        // With no recent-projects section, the list is rebuilt from History, which ImportFromXml
        // has already loaded. The list is not cleared first.
        if (startIndex == -1)
        {
            int fileCount = 0;
            foreach (var sourceName in settings.History.Keys)
            {
                // Only sources ending in .sln, .csproj or .vbproj count as projects.
                // ImportRecentFolders takes the other sources.
                if (StringExtensions.EndsWithIgnoreCase(sourceName, ".sln") || StringExtensions.EndsWithIgnoreCase(sourceName, ".csproj") || StringExtensions.EndsWithIgnoreCase(sourceName, ".vbproj"))
                {
                    foreach (var x in settings.History[sourceName])
                    {
                        // For each source, only the first history entry whose date parses is used,
                        // so each source adds at most one item.
                        if (DateTime.TryParse(x.ConversionDate, out DateTime dt))
                        {
                            fileCount++;
                            settings.RecentProjects.Add(new(sourceName, x.Target, dt));
                            break;
                        }
                    }
                    // Stops after MaxRecentItems sources have added an item.
                    if (fileCount == MaxRecentItems)
                        break;
                }
            }
        }
        if (startIndex > -1)
        {
            var endIndex = StringExtensions._g843(content, "</most_recent_projects_or_solutions_converted", startIndex);
            if (endIndex > -1)
            {
                // Cleared only when both tags are present, so a truncated section leaves the
                // current list unchanged.
                settings.RecentProjects.Clear();
                var itemStartIndex = StringExtensions._g843(content, "<item>", startIndex + 1);
                int itemEndIndex;
                while (itemStartIndex > -1 && itemStartIndex < endIndex)
                {
                    itemEndIndex = StringExtensions._g843(content, "</item>", itemStartIndex);
                    if (itemEndIndex == -1) break;
                    // An item is skipped if its ticks do not parse or if its source or target is
                    // empty.
                    if (long.TryParse(OutputText.XmlElementValue(content, "conversion_date_ticks", itemStartIndex, itemEndIndex),
                        out long date_ticks))
                    {
                        var source = OutputText.XmlElementValue(content, "source", itemStartIndex, itemEndIndex);
                        if (source.Length > 0)
                        {
                            var target = OutputText.XmlElementValue(content, "target", itemStartIndex, itemEndIndex);
                            if (target.Length > 0)
                                settings.RecentProjects.Add(new(source, target, new DateTime(date_ticks)));
                        }
                    }
                    itemStartIndex = itemEndIndex;
                    itemStartIndex = StringExtensions._g843(content, "<item>", itemStartIndex + 1);
                }
            }
        }
    }
    /// <summary>
    /// Moves a repeated source/target pair to the end with the current time. Otherwise, when the
    /// list holds exactly MaxRecentItems, the entry at index 0 is dropped first. New entries always
    /// go to the end, so index 0 has been in the list longest.
    /// </summary>
    public static void AddRecentProject(string source, string target)
    {
        ConversionResultMessagesDateGrouped? itemToRemove = null;
        foreach (var x in settings.RecentProjects)
        {
            if (x._g2699 == source && x._g2700 == target)
            {
                itemToRemove = x; break;
            }
        }
        if (itemToRemove != null)
            settings.RecentProjects.Remove(itemToRemove);
        else if (settings.RecentProjects.Count == MaxRecentItems)
            settings.RecentProjects.RemoveAt(0);
        settings.RecentProjects.Add(new(source, target, DateTime.Now));
    }
    /// <summary>
    /// Returns a new list sorted newest first, so callers cannot change the stored order or
    /// contents.
    /// </summary>
    public static IReadOnlyList<ConversionResultMessagesDateGrouped> RecentProjects
    {
        get
        {
            return settings.RecentProjects.OrderByDescending(x => x._g2698).ToList();
        }
    }
    /// <summary>
    /// Same layout as RecentProjectsXml, under its own section tag.
    /// </summary>
    static string RecentFoldersXml
    {
        get
        {
            var output = new System.Text.StringBuilder();
            output.Append("\r\n  <most_recent_folders_converted>");
            if (settings.RecentFolders.Count > 0)
            {
                var firstOne = true;
                foreach (var x in settings.RecentFolders)
                {
                    if (!firstOne)
                        output.Append("\r\n");
                    else
                        firstOne = false;
                    output.Append("\r\n" + "    <item>");
                    output.Append("\r\n" + "      <source>" + x._g2699 + "</source>");
                    output.Append("\r\n" + "      <target>" + x._g2700 + "</target>");
                    output.Append("\r\n" + "      <conversion_date_ticks>" + x._g2698.Ticks.ToString() + "</conversion_date_ticks>");
                    output.Append("\r\n" + "    </item>");
                }
            }
            output.Append("\r\n  </most_recent_folders_converted>");
            return output.ToString();
        }
    }
    static void ImportRecentFolders(string content)
    {
        var startIndex = StringExtensions._g843(content, "<most_recent_folders_converted>");
        // The fallback mirrors ImportRecentProjects but keeps only sources that do not end in
        // .sln, .csproj or .vbproj.
        if (startIndex == -1)
        {
            int folderCount = 0;
            foreach (var sourceName in settings.History.Keys)
            {
                if (!StringExtensions.EndsWithIgnoreCase(sourceName, ".sln") && !StringExtensions.EndsWithIgnoreCase(sourceName, ".csproj") && !StringExtensions.EndsWithIgnoreCase(sourceName, ".vbproj"))
                {
                    foreach (var x in settings.History[sourceName])
                    {
                        if (DateTime.TryParse(x.ConversionDate, out DateTime dt))
                        {
                            folderCount++;
                            settings.RecentFolders.Add(new(sourceName, x.Target, dt));
                            break;
                        }
                    }
                    if (folderCount == MaxRecentItems)
                        break;
                }
            }
        }
        if (startIndex > -1)
        {
            var endIndex = StringExtensions._g843(content, "</most_recent_folders_converted", startIndex);
            if (endIndex > -1)
            {
                // From here on, the logic matches ImportRecentProjects: the list is cleared only
                // when both tags are found, and items with bad ticks or an empty source or target
                // are skipped.
                settings.RecentFolders.Clear();
                var itemStartIndex = StringExtensions._g843(content, "<item>", startIndex + 1);
                int itemEndIndex;
                while (itemStartIndex > -1 && itemStartIndex < endIndex)
                {
                    itemEndIndex = StringExtensions._g843(content, "</item>", itemStartIndex);
                    if (itemEndIndex == -1) break;
                    if (long.TryParse(OutputText.XmlElementValue(content, "conversion_date_ticks", itemStartIndex, itemEndIndex),
                        out long date_ticks))
                    {
                        var source = OutputText.XmlElementValue(content, "source", itemStartIndex, itemEndIndex);
                        if (source.Length > 0)
                        {
                            var target = OutputText.XmlElementValue(content, "target", itemStartIndex, itemEndIndex);
                            if (target.Length > 0)
                                settings.RecentFolders.Add(new(source, target, new DateTime(date_ticks)));
                        }
                    }
                    itemStartIndex = itemEndIndex;
                    itemStartIndex = StringExtensions._g843(content, "<item>", itemStartIndex + 1);
                }
            }
        }
    }
    /// <summary>
    /// Same move-to-end and trim-at-MaxRecentItems rule as AddRecentProject, applied to folders.
    /// </summary>
    public static void AddRecentFolder(string source, string target)
    {
        ConversionResultMessages? itemToRemove = null;
        foreach (var x in settings.RecentFolders)
        {
            if (x._g2699 == source && x._g2700 == target)
            {
                itemToRemove = x; break;
            }
        }
        if (itemToRemove != null)
            settings.RecentFolders.Remove(itemToRemove);
        else if (settings.RecentFolders.Count == MaxRecentItems)
            settings.RecentFolders.RemoveAt(0);
        settings.RecentFolders.Add(new(source, target, DateTime.Now));
    }
    public static IReadOnlyList<ConversionResultMessages> RecentFolders
    {
        get
        {
            return settings.RecentFolders.OrderByDescending(x => x._g2698).ToList();
        }
    }
    /// <summary>
    /// Writes one item per source with all its targets. Sources whose target list is empty are left
    /// out.
    /// </summary>
    static string HistoryItemsXml
    {
        get
        {
            var output = new System.Text.StringBuilder();
            output.Append("\r\n  <history_items>");
            if (settings.History.Count > 0)
            {
                var firstOne = true;
                foreach (var sourceName in settings.History.Keys)
                {
                    // Skipping empty lists means a source whose only target was removed disappears
                    // from the file.
                    if (settings.History[sourceName].Count > 0)
                    {
                        if (!firstOne)
                            output.Append("\r\n");
                        else
                            firstOne = false;
                        output.Append("\r\n" + "    <item>");
                        output.Append("\r\n" + "      <source_name>" + sourceName + "</source_name>");
                        output.Append("\r\n" + "      <targets>");
                        var anotherFirstOne = true;
                        foreach (var x in settings.History[sourceName])
                        {
                            if (!anotherFirstOne)
                                output.Append("\r\n");
                            else
                                anotherFirstOne = false;
                            output.Append("\r\n" + "        <target_and_stats>");
                            output.Append("\r\n" + "          <target>" + x.Target + "</target>");
                            output.Append("\r\n" + "          <note_count>" + x.Notes.ToString() + "</note_count>");
                            output.Append("\r\n" + "          <warning_count>" + x.Warnings.ToString() + "</warning_count>");
                            output.Append("\r\n" + "          <task_count>" + x.Tasks.ToString() + "</task_count>");
                            output.Append("\r\n" + "          <conversion_date>" + x.ConversionDate + "</conversion_date>");
                            output.Append("\r\n" + "        </target_and_stats>");
                        }
                        output.Append("\r\n" + "      </targets>");
                        output.Append("\r\n" + "    </item>");
                    }
                }
            }
            output.Append("\r\n  </history_items>");
            return output.ToString();
        }
    }
    /// <summary>
    /// Rebuilds History from the section. Each item's target_and_stats entries are searched only up
    /// to that item's closing tag.
    /// </summary>
    static void ImportHistoryItems(string content)
    {
        var startIndex = StringExtensions._g843(content, "<history_items>");
        if (startIndex > -1)
        {
            var endIndex = StringExtensions._g843(content, "</history_items", startIndex);
            if (endIndex > -1)
            {
                // Existing history is cleared only after both section tags are found.
                settings.History.Clear();
                int itemStartIndex = StringExtensions._g843(content, "<item>", startIndex + 1);
                int itemEndIndex;
                while (itemStartIndex > -1 && itemStartIndex < endIndex)
                {
                    itemEndIndex = StringExtensions._g843(content, "</item>", itemStartIndex);
                    if (itemEndIndex == -1) break;
                    var sourceName = OutputText.XmlElementValue(content, "source_name", itemStartIndex, itemEndIndex);
                    // A repeated source_name makes Dictionary.Add throw. ImportFromXml catches it,
                    // so the sections imported after history are skipped.
                    settings.History.Add(sourceName, []);
                    var targetStartIndex = StringExtensions._g843(content, "<target_and_stats>", itemStartIndex + 1);
                    int targetEndIndex;
                    while (targetStartIndex > -1 && targetStartIndex < itemEndIndex)
                    {
                        targetEndIndex = StringExtensions._g843(content, "</target_and_stats>", targetStartIndex);
                        if (targetEndIndex == -1) break;
                        var name = OutputText.XmlElementValue(content, "target", targetStartIndex, targetEndIndex);
                        var noteText = OutputText.XmlElementValue(content, "note_count", targetStartIndex, targetEndIndex);
                        int notes = NumericLiterals.IntegerValue(noteText);
                        var warningText = OutputText.XmlElementValue(content, "warning_count", targetStartIndex, targetEndIndex);
                        int warnings = NumericLiterals.IntegerValue(warningText);
                        var tasksText = OutputText.XmlElementValue(content, "task_count", targetStartIndex, targetEndIndex);
                        int tasks = NumericLiterals.IntegerValue(tasksText);
                        var conversionDate = OutputText.XmlElementValue(content, "conversion_date", targetStartIndex, targetEndIndex);
                        // The constructor raises any negative count to 0.
                        settings.History[sourceName].Add(new(name, notes, warnings, tasks, conversionDate));
                        targetStartIndex = targetEndIndex;
                        targetStartIndex = StringExtensions._g843(content, "<target_and_stats>", targetStartIndex + 1);
                    }
                    itemStartIndex = itemEndIndex;
                    itemStartIndex = StringExtensions._g843(content, "<item>", itemStartIndex + 1);
                }
            }
        }
    }
    /// <summary>
    /// Keeps at most one entry per target under a source. An existing entry for the same target is
    /// removed, and the new one is appended with today's date.
    /// </summary>
    public static void AddHistoryItem(string sourceName, string target, int notes, int warnings, int tasks)
    {
        if (!settings.History.ContainsKey(sourceName))
            settings.History.Add(sourceName, []);
        else
        {
            for (int x = 0; x < settings.History[sourceName].Count; x++)
            {
                if (settings.History[sourceName][x].Target == target)
                {
                    settings.History[sourceName].RemoveAt(x);
                    break;
                }
            }
        }
        // The date is stored as current-culture short-date text. The recent-list fallback later
        // reads it back with DateTime.TryParse, which also uses the current culture.
        settings.History[sourceName].Add(
            new TargetProjectAndStats(target, notes, warnings, tasks, DateTime.Now.ToShortDateString()));
    }
    public static void RemoveHistoryItem(string sourceName)
    {
        if (settings.History.ContainsKey(sourceName))
            settings.History.Remove(sourceName);
    }
    public static void ClearHistory()
    {
        settings.History.Clear();
    }
    /// <summary>
    /// Builds one row per source and target, holding the source, target, stored date text and a
    /// stats phrase. Rows follow the dictionary's enumeration order and then each list's order.
    /// </summary>
    public static IReadOnlyList<string[]> HistoryRows
    {
        get
        {
            var list = new List<string[]>();
            foreach (var sourceName in settings.History.Keys)
            {
                foreach (var p in settings.History[sourceName])
                {
                    var a = new string[] { sourceName, p.Target, p.ConversionDate, FormatStats(p.Notes, p.Warnings, p.Tasks) };
                    list.Add(a);
                }
            }
            return list;
        }
    }
    /// <summary>
    /// Builds a phrase from the counts that are not zero. For 2, 1, 3 it gives "2 notes, 1 warning,
    /// &amp; 3 tasks". For 1, 0, 2 it gives "1 note &amp; 2 tasks". For 0, 2, 1 it gives "2
    /// warnings &amp; 1 task". All zeros give "".
    /// </summary>
    static string FormatStats(int notes, int warnings, int tasks)
    {
        var notesRequired = notes != 0;
        var warningsRequired = warnings != 0;
        var tasksRequired = tasks != 0;
        var result = "";
        if (notesRequired)
        {
            if (notes == 1)
                result += "1 note";
            else
                result += notes.ToString() + " notes";
        }
        if (warningsRequired)
        {
            // Before warnings, a separator is written only when notes came first. It is ", " if
            // tasks will follow and " & " if warnings end the phrase.
            if ((notesRequired) && (tasksRequired))
                result += ", ";
            else if ((notesRequired) && (!tasksRequired))
                result += " & ";
            if (warnings == 1)
                result += "1 warning";
            else
                result += warnings.ToString() + " warnings";
        }
        if (tasksRequired)
        {
            // Before tasks, ", & " follows a three-part list, and " & " follows a single earlier
            // part.
            if ((notesRequired) && (warningsRequired))
                result += ", & ";
            else if ((notesRequired) || (warningsRequired))
                result += " & ";
            if (tasks == 1)
                result += "1 task";
            else
                result += tasks.ToString() + " tasks";
        }
        return result;
    }
    /// <summary>
    /// One conversion result for a source: target, counts and date text. The counts are never
    /// negative after construction.
    /// </summary>
    class TargetProjectAndStats
    {
        public string Target { get; }
        public int Notes { get; }
        public int Warnings { get; }
        public int Tasks { get; }
        public string ConversionDate { get; }
        public TargetProjectAndStats(string target, int notes, int warnings, int tasks, string conversionDate)
        {
            Target = target;
            Notes = notes;
            Warnings = warnings;
            Tasks = tasks;
            ConversionDate = conversionDate;
            // Negative counts become 0, so FormatStats and the saved file never see negatives.
            if (Notes < 0)
                Notes = 0;
            if (Warnings < 0)
                Warnings = 0;
            if (Tasks < 0)
                Tasks = 0;
        }
    }
    /// <summary>
    /// Holds all in-memory settings. SimpleSettings, History and ResolvedAssemblies are fields and
    /// can be replaced, and ImportSimpleSettings replaces SimpleSettings. The two recent lists are
    /// get-only and are only cleared and refilled.
    /// </summary>
    class SettingsStore
    {
        public Dictionary<string, string> SimpleSettings = [];
        public Dictionary<string, List<TargetProjectAndStats>> History = [];
        public List<ConversionResultMessagesDateGrouped> RecentProjects { get; } = [];
        public List<ConversionResultMessages> RecentFolders { get; } = [];
        public Dictionary<string, List<AssemblyInfo>> ResolvedAssemblies = [];
    }
    /// <summary>
    /// A name and path pair. AddResolvedAssembly and GetResolvedAssemblyPath match entries by _name
    /// alone.
    /// </summary>
    class AssemblyInfo
    {
        public string _name { get; }
        public string AssemblyPath { get; }
        public AssemblyInfo(string name, string path)
        {
            _name = name;
            AssemblyPath = path;
        }
    }
}
