/*
 * Keeps the converter's settings in one private static SettingsData instance and converts them to
 * and from a hand-built XML text. ImportFromXml checks for an <options> marker and then runs each
 * section loader over the same string, and every loader finds its section with plain substring
 * searches. OptionsXml joins the section writers back into one string. Public getters, Set methods
 * and Copy properties let callers read, replace or clone each collection. Load order matters: the
 * optional SDK name and the SDK list must be loaded before LoadDotnetFrameworkAssembliesXml, which
 * only picks an optional SDK when none is set and adds to the base SDK entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace CSharpToPythonLogic;

public static partial class ConverterOptions
{
    /// <summary>
    /// SDK names used as keys in DotnetCoreSdks and as OptionalSdkName values. The WindowsForms and
    /// WPF keys extend the base name with a suffix, so the two desktop SDKs get separate entries
    /// even though they share one framework folder.
    /// </summary>
    public const string NetSdk = "Microsoft.NET.Sdk";
    public const string WindowsFormsSdk = "Microsoft.NET.Sdk - WindowsForms";
    public const string WpfSdk = "Microsoft.NET.Sdk - WPF";
    public const string WebSdk = "Microsoft.NET.Sdk.Web";

    /// <summary>
    /// Framework folder names paired with the SDK keys as each DotnetCoreSdkData folder. Both
    /// desktop SDKs map to WindowsDesktopFrameworkName, in LoadDefaultSdks and in the folder
    /// fallback of LoadDotnetCoreProjectSdksXml.
    /// </summary>
    public const string CoreFrameworkName = "Microsoft.NETCore.App";
    public const string WindowsDesktopFrameworkName = "Microsoft.WindowsDesktop.App"; // for WinForms and WPF
    public const string AspNetCoreFrameworkName = "Microsoft.AspNetCore.App";

    /// <summary>
    /// Root of the user's .NET install. LoadDotnetCoreProjectSdksXml reads &lt;path&gt; entries and
    /// derives SDK folders relative to this root only when it is non-empty. It stays empty until
    /// SetDotNetFolders runs.
    /// </summary>
    public static string UserDotNetSdkFolderPath { get; private set; } = "";

    /// <summary>
    /// Default folders for the base, desktop and web SDKs. LoadDotnetCoreProjectSdksXml moves any
    /// &lt;path&gt; entry outside the matching folder into it. An empty value turns that step off
    /// for its SDK.
    /// </summary>
    private static string CoreFx_DotNet5_FolderPath = "";
    private static string WindowsFxCoreDesktop_FolderPath = "";
    private static string AspNetCore_FolderPath = "";

    /// <summary>
    /// These fields are read at the moment an SDK section is loaded, so this must run before
    /// ImportFromXml for path handling to apply. Calling it later changes nothing already loaded.
    /// </summary>
    public static void SetDotNetFolders(string userDotNetSdkFolderPath, string coreFxFolderPath, string windowsDesktopFolderPath, string aspNetCoreFolderPath)
    {
        UserDotNetSdkFolderPath = userDotNetSdkFolderPath;
        CoreFx_DotNet5_FolderPath = coreFxFolderPath;
        WindowsFxCoreDesktop_FolderPath = windowsDesktopFolderPath;
        AspNetCore_FolderPath = aspNetCoreFolderPath;
    }

    /// <summary>
    /// Appends to the namespace list without clearing it, which is why ResetOptions empties the
    /// collections first. Clears any optional SDK choice. LoadDefaultSdks keeps existing SDK
    /// entries and only fills missing ones.
    /// </summary>
    public static void SetDefaults()
    {
        settingsData.ImportedNamespaces.Add("System");
        settingsData.ImportedNamespaces.Add("System.Collections");
        settingsData.ImportedNamespaces.Add("System.Collections.Concurrent");
        settingsData.ImportedNamespaces.Add("System.Collections.Generic");
        settingsData.ImportedNamespaces.Add("System.ComponentModel");
        settingsData.ImportedNamespaces.Add("System.Configuration");
        settingsData.ImportedNamespaces.Add("System.Data");
        settingsData.ImportedNamespaces.Add("System.Diagnostics");
        settingsData.ImportedNamespaces.Add("System.Drawing");
        settingsData.ImportedNamespaces.Add("System.IO");
        settingsData.ImportedNamespaces.Add("System.Linq");
        settingsData.ImportedNamespaces.Add("System.Net.Http");
        settingsData.ImportedNamespaces.Add("System.Text");
        settingsData.ImportedNamespaces.Add("System.Threading");
        settingsData.ImportedNamespaces.Add("System.Threading.Tasks");
        settingsData.ImportedNamespaces.Add("System.Web");
        settingsData.ImportedNamespaces.Add("System.Xml");

        settingsData.OptionalSdkName = "";

        LoadDefaultSdks();
    }

    /// <summary>
    /// Returns false with badOptions set only when the &lt;options&gt; marker is absent. An
    /// exception in any loader returns false with badOptions still false. Sections loaded before
    /// the failure stay applied, and the later loaders do not run.
    /// </summary>
    public static bool ImportFromXml(string xml, out bool badOptions)
    {
        badOptions = false;

        Logger.Write("+ ConverterOptions.ImportFromXml");

        try
        {
            // A plain substring check for the marker. Nothing here checks the rest of the text as
            // XML, and each loader looks for its own section anywhere in the string.
            if (Strings.GetFirstIndex(xml, "<options>") == -1)
            {
                badOptions = true;
                Logger.Write("- ConverterOptions.ImportFromXml - bad format");
                return false;
            }

            // LoadOptionalSdkXml runs before the framework-assemblies loader, so an optional SDK
            // name it reads stops that loader from choosing WPF or WindowsForms. The SDK loader
            // may clear DotnetCoreSdks, which is why it runs before the framework-assemblies
            // loader adds names to the base SDK entry.
            LoadSimpleOptionsXml(xml);
            LoadProjectGroupsXml(xml);
            LoadOptionalSdkXml(xml);
            LoadDotnetCoreProjectSdksXml(xml);
            LoadDotnetFrameworkAssembliesXml(xml);
            LoadImportedNamespacesXml(xml);
            LoadIgnoredAssembliesXml(xml);
            LoadStringReplacementsXml(xml);
            LoadTypeReplacementsXml(xml);
            Logger.Write("- ConverterOptions.ImportFromXml");
            return true;
        }
        catch (Exception e)
        {
            Logger.Write("- ConverterOptions.ImportFromXml - exception: " + e.Message);
        }
        return false;
    }

    public static string OptionsXml
    {
        get
        {
            // Each section text begins with its own "\r\n", so the "\r\n" added here leaves a
            // blank line between sections. No <dotnetframework_snippet_and_folder_assemblies>
            // section is written, so LoadDotnetFrameworkAssembliesXml finds nothing when this
            // output is read back. Section order does not have to match the load order, because
            // each loader searches the whole string.
            return "<options>" +
            SimpleOptionsXml + "\r\n" +
            ProjectGroupsXml + "\r\n" +
            OptionalSdkXml + "\r\n" +
            DotnetCoreSdksXml + "\r\n" +
            ImportedNamespacesXml + "\r\n" +
            IgnoredAssembliesXml + "\r\n" +
            StringReplacementsXml + "\r\n" +
            TypeReplacementsXml + "\r\n" +
            "</options>";
        }
    }

    /// <summary>
    /// Empties every collection, then reapplies the defaults. Afterwards the simple options,
    /// project groups and replacements are empty, and the namespaces are the default list. The four
    /// standard SDKs return with default assemblies for all but the web SDK, and OptionalSdkName is
    /// "".
    /// </summary>
    public static void ResetOptions()
    {
        settingsData.SimpleOptions.Clear();
        settingsData.ProjectGroups.Clear();
        settingsData.DotnetCoreSdks.Clear();
        settingsData.ImportedNamespaces.Clear();
        settingsData.IgnoredAssemblies.Clear();

        settingsData.StringReplacements.Clear();
        settingsData.TypeReplacements.Clear();
        settingsData.MemberReplacements.Clear();

        SetDefaults();
    }

    /// <summary>
    /// One mutable holder for all settings. Several Set methods replace a whole collection with the
    /// caller's object, so from then on that object is the live store.
    /// </summary>
    private sealed class SettingsData
    {
        /// <summary>
        /// Raw string values by option name. The typed GetOption overloads parse the text each time
        /// it is read.
        /// </summary>
        public Dictionary<string, string> SimpleOptions = new Dictionary<string, string>();
        public List<StringReplacement> StringReplacements = new List<StringReplacement>();
        public Dictionary<string, string> TypeReplacements = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the same original type name as TypeReplacements. A type with no &lt;member&gt;
        /// elements gets no entry here.
        /// </summary>
        public Dictionary<string, List<MemberReplacement>> MemberReplacements = new Dictionary<string, List<MemberReplacement>>();
        /// <summary>
        /// Group name mapped to its list of source project and target folder items.
        /// </summary>
        public Dictionary<string, List<FolderItem>> ProjectGroups = new Dictionary<string, List<FolderItem>>();
        /// <summary>
        /// "" means no optional SDK. Any other value is looked up in DotnetCoreSdks by OptionalSdk.
        /// </summary>
        public string OptionalSdkName = "";
        public Dictionary<string, DotnetCoreSdkData> DotnetCoreSdks = new Dictionary<string, DotnetCoreSdkData>();
        public List<string> ImportedNamespaces = new List<string>();
        public List<string> IgnoredAssemblies = new List<string>();
    }

    /// <summary>
    /// The single shared instance behind every static member. The reference never changes, but the
    /// Set and Load methods reassign its fields.
    /// </summary>
    private static readonly SettingsData settingsData = new SettingsData();


    //SIMPLE OPTIONS FUNCTIONS----------------------------------------------------------------(START)

    [DebuggerHidden]
    public static string GetOption(string name, string defaultValue)
    {
        // Returns the stored text as it is, even when it is empty. defaultValue is returned only
        // when the name was never put or has been removed.
        if (settingsData.SimpleOptions.TryGetValue(name, out string value))
        {
            return value;
        }

        return defaultValue;
    }

    /// <summary>
    /// Goes through the string overload: the default becomes "true" or "false", then
    /// Convert.ToBoolean parses the stored text. Stored text that is not true or false in any
    /// letter case throws FormatException to the caller.
    /// </summary>
    [DebuggerHidden]
    public static bool GetOption(string name, bool defaultValue)
    {
        return Convert.ToBoolean(GetOption(name, defaultValue ? "true" : "false"));
    }

    /// <summary>
    /// int.Parse throws on empty or non-numeric stored text. For example, a stored "12" gives 12,
    /// and a missing name gives defaultValue after its round trip through defaultValue.ToString().
    /// </summary>
    [DebuggerHidden]
    public static int GetOption(string name, int defaultValue)
    {
        return int.Parse(GetOption(name, defaultValue.ToString()));
    }

    /// <summary>
    /// Maps a stored string to a value through the caller's dictionary. A stored "x" that is a key
    /// returns dictionary["x"]. Otherwise, or after any exception, it returns
    /// dictionary[defaultValue], and that lookup throws KeyNotFoundException when defaultValue is
    /// not a key.
    /// </summary>
    [DebuggerHidden]
    public static T GetOption<T>(string name, string defaultValue, IReadOnlyDictionary<string, T> dictionary) where T : struct
    {
        try
        {
            string value = GetOption(name, defaultValue);
            if (dictionary.TryGetValue(value, out var foundValue))
            {
                return foundValue;
            }
            return dictionary[defaultValue];
        }
        catch
        {
            return dictionary[defaultValue];
        }
    }

    /// <summary>
    /// Adds a new name or overwrites an existing one. The name is stored unchanged here; only
    /// SimpleOptionsXml adjusts names when it writes element tags.
    /// </summary>
    [DebuggerHidden]
    public static void PutOption(string name, string value)
    {
        if (settingsData.SimpleOptions.ContainsKey(name))
        {
            settingsData.SimpleOptions[name] = value;
        }
        else
        {
            settingsData.SimpleOptions.Add(name, value);
        }
    }

    /// <summary>
    /// Stored in lowercase, which Convert.ToBoolean in the bool GetOption reads back.
    /// </summary>
    [DebuggerHidden]
    public static void PutOption(string name, bool value)
    {
        PutOption(name, value ? "true" : "false");
    }

    /// <summary>
    /// Stored as decimal text that the int GetOption parses back with int.Parse.
    /// </summary>
    [DebuggerHidden]
    public static void PutOption(string name, int value)
    {
        PutOption(name, value.ToString());
    }

    /// <summary>
    /// Stores the enum member's name, but only when value is a defined member of T. An undefined
    /// value, such as a cast integer, leaves any earlier entry unchanged. Enum.IsDefined throws
    /// ArgumentException when T is not an enum type.
    /// </summary>
    [DebuggerHidden]
    public static void PutOption<T>(string name, T value)
    {
        if (Enum.IsDefined(typeof(T), value))
        {
            PutOption(name, value.ToString());
        }
    }

    /// <summary>
    /// A missing name is a no-op.
    /// </summary>
    [DebuggerHidden]
    public static void RemoveOption(string name)
    {
        if (settingsData.SimpleOptions.ContainsKey(name))
        {
            settingsData.SimpleOptions.Remove(name);
        }
    }

    /// <summary>
    /// Tells an absent option apart from one stored with the same text as a default, which
    /// GetOption cannot do.
    /// </summary>
    [DebuggerHidden]
    internal static bool ContainsOption(string name)
    {
        return settingsData.SimpleOptions.ContainsKey(name);
    }

    private static string SimpleOptionsXml {
        get
        {
            // Names are sorted before writing, so the output order does not depend on when options
            // were added.
            var simpleOptionsXml = new StringBuilder();

            simpleOptionsXml.Append("\r\n  <simple_options>");

            // A snapshot of the keys, taken so sorting does not touch the dictionary.
            var simpleOptionNames = settingsData.SimpleOptions.Keys.ToList();
            simpleOptionNames.Sort();

            foreach (var simpleOptionName in simpleOptionNames)
            {
                // The tag uses whatever name XmlHelpers returns. LoadSimpleOptionsXml takes the
                // tag text as the key when reading back, so the key after a round trip is that
                // returned name.
                var simpleOptionNameModified = XmlHelpers.ModifyElementNameIfInvalid(simpleOptionName);

                // The value is written exactly as stored between the open and close tags.
                simpleOptionsXml.Append("\r\n    <" + simpleOptionNameModified + ">" + settingsData.SimpleOptions[simpleOptionName] + "</" + simpleOptionNameModified + ">");
            }

            simpleOptionsXml.Append("\r\n  </simple_options>");

            return simpleOptionsXml.ToString();
        }
    }

    /// <summary>
    /// Unlike the other loaders, this replaces SimpleOptions with an empty dictionary before
    /// looking for the section, so text without &lt;simple_options&gt; leaves no simple options.
    /// Parsing is done by hand: each '&lt;' inside the section starts a tag name that runs to the
    /// next '&gt;', and the value runs to the matching close tag.
    /// </summary>
    private static void LoadSimpleOptionsXml(string xml)
    {
        settingsData.SimpleOptions = new Dictionary<string, string>();

        int firstNode = Strings.GetFirstIndex(xml, "<simple_options>");
        if (firstNode > -1)
        {
            // The close marker is searched without its '>', starting at the section's opening tag.
            int lastNode = Strings.GetFirstIndex(xml, "</simple_options", firstNode);
            if (lastNode > -1)
            {
                // The search starts one character past firstNode, so the '<' of <simple_options>
                // itself is skipped and the first hit is the first child tag.
                int index = xml.IndexOf('<', firstNode + 1);
                while (index > -1 && index < lastNode)
                {
                    // Everything up to '>' becomes the name, attributes included. A tag such as <a
                    // x="1"> then looks for "</a x="1">", does not find it and is skipped. A '<'
                    // with no later '>' makes the Substring length negative, and ImportFromXml
                    // catches the resulting exception.
                    int firstTagIndex = xml.IndexOf('>', index);
                    string name = xml.Substring(index + 1, firstTagIndex - index - 1).Trim();
                    // The close tag is searched from the open tag's '>'. If it is missing or lies
                    // past the section end, nothing is stored and the scan moves to the next '<'.
                    int lastTagIndex = Strings.GetFirstIndex(xml, "</" + name + ">", firstTagIndex);
                    if (lastTagIndex > -1 && lastTagIndex < lastNode)
                    {
                        string value;
                        // An empty element such as <a></a> has its close tag right after '>'. For
                        // <a>5</a> at position 0, firstTagIndex is 2 and lastTagIndex is 4, so the
                        // value is Substring(3, 1), which is "5".
                        if (lastTagIndex == (firstTagIndex + 1))
                        {
                            value = "";
                        }
                        else
                        {
                            value = xml.Substring(firstTagIndex + 1, lastTagIndex - firstTagIndex - 1);
                        }

                        // When a name repeats, the first occurrence wins and later values are
                        // ignored.
                        if (!settingsData.SimpleOptions.ContainsKey(name))
                        {
                            settingsData.SimpleOptions.Add(name, value);
                        }

                        // Moves to the name's last character inside the close tag. The +1 in the
                        // next search then passes the close tag, so any '<' inside the value was
                        // already skipped.
                        index = lastTagIndex + name.Length;
                    }

                    index = xml.IndexOf('<', index + 1);
                }
            }
        }
    }

    //SIMPLE OPTIONS FUNCTIONS----------------------------------------------------------------(END)

    //STRING REPLACEMENTS FUNCTIONS-----------------------------------------------------------(START)

    private static void LoadStringReplacementsXml(string xml)
    {
        // The list is cleared only when both section tags are found, so a missing or unterminated
        // section keeps the current replacements. Each <replacement> block is bounded by its first
        // </replacement>, and child values are read only inside that span.
        int firstNode = Strings.GetFirstIndex(xml, "<string_replacements>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</string_replacements", firstNode);
            if (lastNode > -1)
            {
                settingsData.StringReplacements.Clear();

                int index = Strings.GetFirstIndex(xml, "<replacement>", firstNode + 1);
                while (index > -1 && index < lastNode)
                {
                    int firstTagIndex = Strings.GetFirstIndex(xml, "</replacement>", index);
                    if (firstTagIndex == -1)
                    {
                        break;
                    }

                    string find = XmlHelpers.GetElementValue(xml, "find", index, firstTagIndex);
                    string replace = XmlHelpers.GetElementValue(xml, "replace", index, firstTagIndex);
                    // A flag is set only by the exact text "true"; anything else reads as false.
                    bool isActive = XmlHelpers.GetElementValue(xml, "active", index, firstTagIndex) == "true";
                    bool isRegex = XmlHelpers.GetElementValue(xml, "regex", index, firstTagIndex) == "true";
                    bool matchCase = XmlHelpers.GetElementValue(xml, "match_case", index, firstTagIndex) == "true";
                    bool matchInStringLiterals = XmlHelpers.GetElementValue(xml, "match_in_string_literals", index, firstTagIndex) == "true";
                    bool matchInComments = XmlHelpers.GetElementValue(xml, "match_in_comments", index, firstTagIndex) == "true";
                    bool matchWholeWord = XmlHelpers.GetElementValue(xml, "match_whole_word", index, firstTagIndex) == "true";
                    bool postConversion = XmlHelpers.GetElementValue(xml, "post_conversion", index, firstTagIndex) == "true";

                    // The constructor takes the flags in a different order from the XML: active,
                    // post_conversion, match_case, match_whole_word, match_in_comments,
                    // match_in_string_literals, regex.
                    settingsData.StringReplacements.Add(new StringReplacement(find, replace, isActive, postConversion, matchCase, matchWholeWord, matchInComments, matchInStringLiterals, isRegex));

                    // The next search starts after the close tag, so the following block is found
                    // in sequence.
                    index = firstTagIndex;

                    index = Strings.GetFirstIndex(xml, "<replacement>", index + 1);
                }
            }
        }
    }

    private static string StringReplacementsXml {
        get
        {
            // Writes the list in its stored order, which SetStringReplacements arranges as
            // multiline finds first. A blank line separates entries, and flags are written as the
            // lowercase "true" or "false" that the loader compares against.
            var sb = new StringBuilder();
            sb.Append("\r\n  <string_replacements>");

            bool first = true;
            foreach (var replacement in settingsData.StringReplacements)
            {
                if (!first)
                {
                    sb.Append("\r\n");
                }
                else
                {
                    first = false;
                }
                sb.Append("\r\n    <replacement>");
                // Find and replace texts are placed between tags exactly as stored.
                sb.Append("\r\n      <find>" + replacement._find + "</find>");
                sb.Append("\r\n      <replace>" + replacement._replace + "</replace>");
                sb.Append("\r\n      <active>" + (replacement._active ? "true" : "false") + "</active>");
                sb.Append("\r\n      <regex>" + (replacement._regex ? "true" : "false") + "</regex>");
                sb.Append("\r\n      <match_case>" + (replacement._matchCase ? "true" : "false") + "</match_case>");
                sb.Append("\r\n      <match_in_string_literals>" + (replacement._matchInStringLiterals ? "true" : "false") + "</match_in_string_literals>");
                sb.Append("\r\n      <match_in_comments>" + (replacement._matchInComments ? "true" : "false") + "</match_in_comments>");
                sb.Append("\r\n      <match_whole_word>" + (replacement._matchWholeWord ? "true" : "false") + "</match_whole_word>");
                sb.Append("\r\n      <post_conversion>" + (replacement._postConversion ? "true" : "false") + "</post_conversion>");
                sb.Append("\r\n    </replacement>");
            }
            sb.Append("\r\n  </string_replacements>");

            return sb.ToString();
        }
    }

    public static IReadOnlyList<StringReplacement> StringReplacements
    {
        get
        {
            // Returns the stored list, not a copy. Later loads and SetStringReplacements calls
            // clear and refill this same list, so callers holding it see those changes.
            return settingsData.StringReplacements;
        }
    }

    /// <summary>
    /// Rebuilds the stored list in two passes over the input: first the replacements whose find
    /// text contains '\n', then the rest, each group keeping input order. For example, [a, b\nc, d]
    /// is stored as [b\nc, a, d]. The items are kept but the caller's list object is not. Each
    /// _find must be non-null, because IndexOf is called on it.
    /// </summary>
    public static void SetStringReplacements(List<StringReplacement> replacements)
    {
        settingsData.StringReplacements.Clear();

        // The multiline pass comes first, so replacements spanning several lines come earlier in
        // the list than single-line ones.
        foreach (var matchMode in new string[] { "multiline", "singleline" })
        {
            foreach (var replacement in replacements)
            {
                var isMultiline = replacement._find.IndexOf('\n') > -1;
                if (isMultiline && matchMode == "singleline")
                {
                    continue;
                }
                else if (!isMultiline && matchMode == "multiline")
                {
                    continue;
                }

                settingsData.StringReplacements.Add(replacement);
            }
        }
    }
    //STRING REPLACEMENTS FUNCTIONS-----------------------------------------------------------(END)


    //TYPE REPLACEMENTS FUNCTIONS-------------------------------------------------------------(START)
    private static void LoadTypeReplacementsXml(string xml)
    {
        // Once both section tags are found, the type and member maps are cleared and rebuilt
        // together. Each <type> block adds one type mapping, and its <member> children are listed
        // under the same original type key.
        int firstNode = Strings.GetFirstIndex(xml, "<type_replacements>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</type_replacements", firstNode);
            if (lastNode > -1)
            {
                settingsData.TypeReplacements.Clear();
                settingsData.MemberReplacements.Clear();

                int index = Strings.GetFirstIndex(xml, "<type>", firstNode + 1);
                while (index > -1 && index < lastNode)
                {
                    int firstTagIndex = Strings.GetFirstIndex(xml, "</type>", index);
                    if (firstTagIndex == -1)
                    {
                        break;
                    }

                    // Values come only from between this block's <type> and its first </type>.
                    string originalType = XmlHelpers.GetElementValue(xml, "original_type", index, firstTagIndex);
                    string replacementType = XmlHelpers.GetElementValue(xml, "replacement_type", index, firstTagIndex);

                    // TypeHelpers receives both strings by ref, so the key and value stored below
                    // are the values after this call, not the raw XML text.
                    TypeHelpers.AdjustTypeReplacement(ref originalType, ref replacementType);

                    // A repeated original type ends the whole load here, not just this block.
                    // Later types and members are not read, and those already added stay.
                    if (settingsData.TypeReplacements.ContainsKey(originalType))
                    {
                        return;
                    }

                    settingsData.TypeReplacements.Add(originalType, replacementType);

                    // The member search starts inside this type block and stops at its </type>, so
                    // each member is attached only to the type it sits in.
                    int memberIndex = Strings.GetFirstIndex(xml, "<member>", index + 1);
                    while (memberIndex > -1 && memberIndex < firstTagIndex)
                    {
                        int firstMemberTagIndex = Strings.GetFirstIndex(xml, "</member>", memberIndex);
                        if (firstMemberTagIndex == -1)
                        {
                            break;
                        }

                        string originalMemberName = XmlHelpers.GetElementValue(xml, "original_name", memberIndex, firstMemberTagIndex);
                        // As with the string replacements, only the exact text "true" sets a flag.
                        bool originalMemberInstance = XmlHelpers.GetElementValue(xml, "original_instance", memberIndex, firstMemberTagIndex) == "true";
                        bool originalMemberIsMethodCall = XmlHelpers.GetElementValue(xml, "original_method", memberIndex, firstMemberTagIndex) == "true";
                        bool originalMemberIsConstructorCall = XmlHelpers.GetElementValue(xml, "original_constructor", memberIndex, firstMemberTagIndex) == "true";
                        int originalArgumentCount = Helpers.GetInt(XmlHelpers.GetElementValue(xml, "original_argument_count", memberIndex, firstMemberTagIndex));
                        bool includeCommentedOriginalStatement = XmlHelpers.GetElementValue(xml, "include_commented_original_statement", memberIndex, firstMemberTagIndex) == "true";
                        int argumentBecomingInstance = Helpers.GetInt(XmlHelpers.GetElementValue(xml, "argument_becoming_instance", memberIndex, firstMemberTagIndex));

                        string replacementMemberName = XmlHelpers.GetElementValue(xml, "replacement_name", memberIndex, firstMemberTagIndex);
                        bool replacementMemberInstance = XmlHelpers.GetElementValue(xml, "replacement_instance", memberIndex, firstMemberTagIndex) == "true";
                        bool replacementMemberIsMethodCall = XmlHelpers.GetElementValue(xml, "replacement_method", memberIndex, firstMemberTagIndex) == "true";
                        bool replacementMemberIsConstructorCall = XmlHelpers.GetElementValue(xml, "replacement_constructor", memberIndex, firstMemberTagIndex) == "true";
                        string replacementClass = XmlHelpers.GetElementValue(xml, "replacement_class", memberIndex, firstMemberTagIndex);
                        string replacementArgumentList = XmlHelpers.GetElementValue(xml, "replacement_argument_list", memberIndex, firstMemberTagIndex);

                        // Creates the member list on a type's first member; later members of the
                        // same block reuse it. Types with no members never get a list.
                        settingsData.MemberReplacements.TryAdd(originalType, new List<MemberReplacement>());

                        // The constructor order differs from the reading order: the argument that
                        // becomes the instance and the commented-original flag come after the
                        // replacement class.
                        settingsData.MemberReplacements[originalType].Add(new MemberReplacement
                        (
                            originalMemberName, originalMemberInstance, originalMemberIsMethodCall, originalMemberIsConstructorCall, originalArgumentCount,
                            replacementMemberName, replacementMemberInstance, replacementMemberIsMethodCall, replacementMemberIsConstructorCall, replacementClass,
                            argumentBecomingInstance, includeCommentedOriginalStatement, replacementArgumentList
                        ));

                        // The next member search starts past this member's close tag and is still
                        // bounded by the type's close tag.
                        memberIndex = firstMemberTagIndex;

                        memberIndex = Strings.GetFirstIndex(xml, "<member>", memberIndex + 1);
                    }

                    // The next <type> search starts after this block's close tag, so the nested
                    // <member> tags already handled are not scanned again as types.
                    index = firstTagIndex;

                    index = Strings.GetFirstIndex(xml, "<type>", index + 1);
                }
            }
        }
    }

    private static string TypeReplacementsXml
    {
        get
        {
            // Types come from TypeHelpers.OriginalTypes and TypeHelpers.ReplacementType, not from
            // the stored dictionary directly, so the output follows that helper's view. Members
            // come from the live dictionary, and a type with none still gets an empty <members>
            // element. The loader does not need that wrapper, since it looks for <member> anywhere
            // inside the type block.
            var sb = new StringBuilder();
            sb.Append("\r\n  <type_replacements>");

            bool first = true;
            foreach (var key in TypeHelpers.OriginalTypes)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append("\r\n");
                }
                sb.Append("\r\n    <type>");
                sb.Append("\r\n      <original_type>" + key + "</original_type>");
                sb.Append("\r\n      <replacement_type>" + TypeHelpers.ReplacementType(key) + "</replacement_type>");
                sb.Append("\r\n      <members>");
                var members = MemberReplacements;
                if (members.ContainsKey(key))
                {
                    bool innerFirst = true;
                    foreach (var innerKey in members[key])
                    {
                        if (innerFirst)
                        {
                            innerFirst = false;
                        }
                        else
                        {
                            sb.Append("\r\n");
                        }
                        sb.Append("\r\n        <member>");
                        sb.Append("\r\n          <original_name>" + innerKey.OriginalMemberName + "</original_name>");
                        sb.Append("\r\n          <original_instance>" + (innerKey.OriginalMemberInstance ? "true" : "false") + "</original_instance>");
                        sb.Append("\r\n          <original_method>" + (innerKey.OriginalMemberIsMethodCall ? "true" : "false") + "</original_method>");
                        sb.Append("\r\n          <original_constructor>" + (innerKey.OriginalMemberIsConstructorCall ? "true" : "false") + "</original_constructor>");
                        // Integer fields are written with ToString; the loader reads them back
                        // through Helpers.GetInt.
                        sb.Append("\r\n          <original_argument_count>" + innerKey.OriginalArgumentCount.ToString() + "</original_argument_count>");
                        sb.Append("\r\n          <include_commented_original_statement>" + (innerKey.IncludeCommentedOriginalStatement ? "true" : "false") + "</include_commented_original_statement>");
                        sb.Append("\r\n          <argument_becoming_instance>" + innerKey.ArgumentBecomingInstance.ToString() + "</argument_becoming_instance>");
                        sb.Append("\r\n          <replacement_name>" + innerKey.ReplacementMemberName + "</replacement_name>");
                        sb.Append("\r\n          <replacement_instance>" + (innerKey.ReplacementMemberInstance ? "true" : "false") + "</replacement_instance>");
                        sb.Append("\r\n          <replacement_method>" + (innerKey.ReplacementMemberIsMethodCall ? "true" : "false") + "</replacement_method>");
                        sb.Append("\r\n          <replacement_constructor>" + (innerKey.ReplacementMemberIsConstructorCall ? "true" : "false") + "</replacement_constructor>");
                        sb.Append("\r\n          <replacement_class>" + innerKey.ReplacementClass + "</replacement_class>");
                        sb.Append("\r\n          <replacement_argument_list>" + innerKey.ReplacementArgumentList + "</replacement_argument_list>");
                        sb.Append("\r\n        </member>");
                    }
                }
                sb.Append("\r\n      </members>");
                sb.Append("\r\n    </type>");
            }
            sb.Append("\r\n  </type_replacements>");

            return sb.ToString();
        }
    }

    public static IReadOnlyDictionary<string, List<MemberReplacement>> MemberReplacements
    {
        get
        {
            // The live dictionary. Its lists are ordinary mutable lists that the settings hold
            // directly.
            return settingsData.MemberReplacements;
        }
    }

    /// <summary>
    /// Builds a new dictionary with a new list per type, filled with each member's Copy. Adding,
    /// removing or reordering entries in the result does not reach the stored settings until the
    /// result is passed to SetMemberReplacements.
    /// </summary>
    public static Dictionary<string, List<MemberReplacement>> CopyMemberReplacements
    {
        get
        {
            var members = new Dictionary<string, List<MemberReplacement>>();
            foreach (var key in settingsData.MemberReplacements.Keys)
            {
                var membersList = new List<MemberReplacement>();
                members.Add(key, membersList);
                foreach (var member in settingsData.MemberReplacements[key])
                {
                    membersList.Add(member.Copy);
                }
            }
            return members;
        }
    }

    /// <summary>
    /// Stores the caller's dictionary by reference, so later changes the caller makes to it show up
    /// in the settings. TypeReplacementsXml writes members only for types that TypeHelpers lists.
    /// </summary>
    public static void SetMemberReplacements(Dictionary<string, List<MemberReplacement>> memberReplacements)
    {
        settingsData.MemberReplacements = memberReplacements;
    }

    public static IReadOnlyDictionary<string, string> TypeReplacements
    {
        get
        {
            // The live dictionary. Loads clear and refill it, and SetTypeReplacements swaps it for
            // another object.
            return settingsData.TypeReplacements;
        }
    }

    /// <summary>
    /// Copies each pair into a new dictionary. Keys and values are strings, so edits to the result
    /// never touch the stored map.
    /// </summary>
    public static Dictionary<string, string> CopyTypeReplacements
    {
        get
        {
            var types = new Dictionary<string, string>();
            foreach (var key in settingsData.TypeReplacements.Keys)
            {
                types.Add(key, settingsData.TypeReplacements[key]);
            }
            return types;
        }
    }

    public static void SetTypeReplacements(Dictionary<string, string> typeReplacements)
    {
        // Stores the caller's dictionary by reference. Member replacements are not adjusted to
        // match.
        settingsData.TypeReplacements = typeReplacements;
    }
    //TYPE REPLACEMENTS FUNCTIONS-------------------------------------------------------------(END)


    //PROJECT GROUPS FUNCTIONS-----------------------------------------------------------(START)

    private static string ProjectGroupsXml {
        // Writes groups in the dictionary's enumeration order, with a blank line between groups
        // and between items. Group names and project values are inserted as they are.
        get
        {
            StringBuilder projectGroupsXml = new StringBuilder();

            projectGroupsXml.Append("\r\n  <project_groups>");

            bool firstGroup = true;

            foreach (var group in settingsData.ProjectGroups)
            {
                if (!firstGroup)
                {
                    projectGroupsXml.Append("\r\n");
                }
                else
                {
                    firstGroup = false;
                }

                projectGroupsXml.Append("\r\n    <group>");
                projectGroupsXml.Append("\r\n      <group_name>" + group.Key + "</group_name>");
                projectGroupsXml.Append("\r\n      <project_items>");

                bool firstItem = true;
                // Looks the list up again by key; it is the same list as group.Value.
                foreach (var item in settingsData.ProjectGroups[group.Key])
                {
                    if (!firstItem)
                    {
                        projectGroupsXml.Append("\r\n");
                    }
                    else
                    {
                        firstItem = false;
                    }

                    projectGroupsXml.Append("\r\n        <project_item>");
                    projectGroupsXml.Append("\r\n          <source_project>" + item.SourceProject + "</source_project>");
                    projectGroupsXml.Append("\r\n          <target_folder>" + item.TargetFolder + "</target_folder>");
                    projectGroupsXml.Append("\r\n        </project_item>");
                }

                projectGroupsXml.Append("\r\n      </project_items>");
                projectGroupsXml.Append("\r\n    </group>");
            }

            projectGroupsXml.Append("\r\n  </project_groups>");

            return projectGroupsXml.ToString();
        }
    }

    /// <summary>
    /// Groups are cleared only when both section tags exist. Each &lt;group&gt; is bounded by its
    /// first &lt;/group&gt;, and its items are searched from just after the group start up to that
    /// bound.
    /// </summary>
    private static void LoadProjectGroupsXml(string xml)
    {
        int firstNode = Strings.GetFirstIndex(xml, "<project_groups>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</project_groups", firstNode);
            if (lastNode > -1)
            {
                settingsData.ProjectGroups.Clear();

                int index = Strings.GetFirstIndex(xml, "<group>", firstNode + 1);
                while (index > -1 && index < lastNode)
                {
                    int firstTagIndex = Strings.GetFirstIndex(xml, "</group>", index);
                    if (firstTagIndex == -1)
                    {
                        break;
                    }

                    // The group name is read only within this group's span.
                    string groupName = XmlHelpers.GetElementValue(xml, "group_name", index, firstTagIndex);

                    // Dictionary.Add throws ArgumentException when a group name repeats.
                    // ImportFromXml catches it and returns false, keeping the groups read so far
                    // and skipping the later sections.
                    settingsData.ProjectGroups.Add(groupName, new List<FolderItem>());

                    int itemsIndex = Strings.GetFirstIndex(xml, "<project_item>", index + 1);
                    while (itemsIndex > -1 && itemsIndex < firstTagIndex)
                    {
                        int firstTagItemIndex = Strings.GetFirstIndex(xml, "</project_item>", itemsIndex);
                        if (firstTagItemIndex == -1)
                        {
                            break;
                        }

                        string sourceProject = XmlHelpers.GetElementValue(xml, "source_project", itemsIndex, firstTagItemIndex);
                        string targetFolder = XmlHelpers.GetElementValue(xml, "target_folder", itemsIndex, firstTagItemIndex);

                        // Items are added in XML order and are not checked for duplicate source
                        // projects here, unlike AddProjectToGroup.
                        settingsData.ProjectGroups[groupName].Add(new FolderItem(sourceProject, targetFolder));

                        itemsIndex = firstTagItemIndex;

                        // Continues after this item's close tag. The loop ends at the group's
                        // close tag, so items of the next group are not taken.
                        itemsIndex = Strings.GetFirstIndex(xml, "<project_item>", itemsIndex + 1);
                    }

                    index = firstTagIndex;

                    index = Strings.GetFirstIndex(xml, "<group>", index + 1);
                }
            }
        }
    }

    public static IReadOnlyList<FolderItem> ProjectGroup(string key)
    {
        // Returns the live list, or null for an unknown name, so callers must check for null.
        if (settingsData.ProjectGroups.TryGetValue(key, out var group))
        {
            return group;
        }
        return null;
    }

    public static IReadOnlyList<string> ProjectGroups
    {
        get
        {
            // A snapshot of the names, sorted by the default string comparer. Later changes to the
            // groups do not alter the returned list.
            var groups = new List<string>();
            foreach (var group in settingsData.ProjectGroups.Keys)
            {
                groups.Add(group);
            }

            if (groups.Count > 0)
            {
                groups.Sort();
            }

            return groups;
        }
    }

    public static Dictionary<string, List<FolderItem>>.KeyCollection ProjectGroupKeys
    {
        get
        {
            // The live key collection, which reflects later adds and removes. Changing the groups
            // while it is being enumerated makes the enumeration throw.
            return settingsData.ProjectGroups.Keys;
        }
    }

    public static void ChangeGroupName(string currentName, string newName)
    {
        // A no-op when the current name is missing or the new name is taken, which includes
        // renaming a group to its own name. The same item list moves to the new key.
        if (settingsData.ProjectGroups.ContainsKey(currentName) && !settingsData.ProjectGroups.ContainsKey(newName))
        {
            var members = settingsData.ProjectGroups[currentName];
            settingsData.ProjectGroups.Remove(currentName);
            settingsData.ProjectGroups.Add(newName, members);
        }
    }

    public static void RemoveGroup(string groupName)
    {
        // A missing group is a no-op.
        if (settingsData.ProjectGroups.ContainsKey(groupName))
        {
            settingsData.ProjectGroups.Remove(groupName);
        }
    }

    public static bool ProjectGroupsContainsKey(string key)
    {
        return settingsData.ProjectGroups.ContainsKey(key);
    }

    public static bool GroupContainsItems(string key)
    {
        // False for an unknown name, a null list or an empty list.
        var hasItems = settingsData.ProjectGroups.TryGetValue(key, out var group) && group != null && group.Count > 0;
        return hasItems;
    }

    public static string ProjectGroupsHelpText
    {
        get
        {
            // Built on each read, so it always uses the current TargetLanguage.Name.
            return "This feature allows regularly converting many projects at the same time. This is often used to convert sets of sample projects to " + TargetLanguage.Name + ".\n\n" +
            "To convert a conversion group, go to 'Convert Group' on the main menu (this menu will only exist when at least one conversion groups exists).";
        }
    }

    /// <summary>
    /// Removes only the first item whose SourceProject equals the given text, compared
    /// case-sensitively.
    /// </summary>
    public static void RemoveProjectFromGroup(string groupName, string sourceProject)
    {
        if (settingsData.ProjectGroups.ContainsKey(groupName))
        {
            foreach (var item in settingsData.ProjectGroups[groupName])
            {
                if (item.SourceProject == sourceProject)
                {
                    // The break is required: removing from a list during foreach would make the
                    // next step of the loop throw.
                    settingsData.ProjectGroups[groupName].Remove(item);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A case-sensitive, exact comparison; false for an unknown group.
    /// </summary>
    public static bool ProjectGroupHasProject(string groupName, string sourceProject)
    {
        if (settingsData.ProjectGroups.ContainsKey(groupName))
        {
            foreach (var item in settingsData.ProjectGroups[groupName])
            {
                if (item.SourceProject == sourceProject)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void CreateProjectGroup(string projectGroupName)
    {
        // An existing group and its items are left unchanged.
        settingsData.ProjectGroups.TryAdd(projectGroupName, new List<FolderItem>());
    }

    public static void AddProjectToGroup(string projectGroupName, string sourceProject, string targetFolder)
    {
        // Creates the group when it is missing, so adding a project never needs a separate
        // CreateProjectGroup call.
        settingsData.ProjectGroups.TryAdd(projectGroupName, new List<FolderItem>());

        foreach (var item in settingsData.ProjectGroups[projectGroupName])
        {
            // When the source project is already in the group, the call returns without changes
            // and the existing item keeps its old target folder.
            if (item.SourceProject == sourceProject)
            {
                return;
            }
        }

        settingsData.ProjectGroups[projectGroupName].Add(new FolderItem(sourceProject, targetFolder));
    }
    //PROJECT GROUPS FUNCTIONS-----------------------------------------------------------(END)



    //ASSUMED IMPORTED NAMESPACES FUNCTIONS-------------------------------------------------------------(START)

    private static string ImportedNamespacesXml
    {
        get
        {
            // Written in list order, one <namespace> element per entry, duplicates included.
            var namespacesXml = new StringBuilder();

            namespacesXml.Append("\r\n  <assumed_imported_namespaces>");

            foreach (var name in settingsData.ImportedNamespaces)
            {
                namespacesXml.Append("\r\n    <namespace>" + name + "</namespace>");
            }

            namespacesXml.Append("\r\n  </assumed_imported_namespaces>");

            return namespacesXml.ToString();
        }
    }

    /// <summary>
    /// Once both section tags are found, the list is cleared before reading, so an empty section
    /// leaves no assumed namespaces, not the defaults.
    /// </summary>
    private static void LoadImportedNamespacesXml(string xml)
    {
        int firstNode = Strings.GetFirstIndex(xml, "<assumed_imported_namespaces>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</assumed_imported_namespaces", firstNode);
            if (lastNode > -1)
            {
                settingsData.ImportedNamespaces.Clear();

                int index = Strings.GetFirstIndex(xml, "<namespace>", firstNode + 1);
                while (index > -1 && index < lastNode)
                {
                    // Each namespace value is read between its open tag and the first close tag
                    // after it.
                    int firstTagIndex = Strings.GetFirstIndex(xml, "</namespace>", index);
                    if (firstTagIndex == -1)
                    {
                        break;
                    }

                    string name = XmlHelpers.GetElementValue(xml, "namespace", index, firstTagIndex);
                    settingsData.ImportedNamespaces.Add(name);

                    // The next search starts one character past the current open tag.
                    index = Strings.GetFirstIndex(xml, "<namespace>", index + 1);
                }
            }
        }
    }

    public static IReadOnlyList<string> ImportedNamespaces
    {
        get
        {
            return settingsData.ImportedNamespaces;
        }
    }

    /// <summary>
    /// Compares case-insensitively only when TargetLanguage.IgnoresCase is true, and with exact ==
    /// otherwise. For example, "system.io" matches a stored "System.IO" only in the first case.
    /// Returns false for an empty list.
    /// </summary>
    public static bool IsAssumedImportedNamespace(string targetNamespace)
    {
        foreach (var name in settingsData.ImportedNamespaces)
        {
            if (TargetLanguage.IgnoresCase)
            {
                if (!Strings.EqualsIgnoreCase(targetNamespace, name))
                {
                    continue;
                }
                return true;
            }
            else if (targetNamespace == name)
            {
                return true;
            }
        }
        return false;
    }

    public static void SetImportedNamespaces(List<string> importedNamespaces)
    {
        // Stores the caller's list by reference, so the caller's later changes show up in the
        // settings.
        settingsData.ImportedNamespaces = importedNamespaces;
    }

    //ASSUMED IMPORTED NAMESPACES FUNCTIONS-------------------------------------------------------------(END)



    //IGNORED ASSEMBLIES FUNCTIONS-------------------------------------------------------------(START)

    private static string IgnoredAssembliesXml
    {
        get
        {
            // Written in list order, one <assembly> element per entry.
            var assembliesXml = new StringBuilder();

            assembliesXml.Append("\r\n  <ignored_assemblies>");

            foreach (var assembly in settingsData.IgnoredAssemblies)
            {
                assembliesXml.Append("\r\n    <assembly>" + assembly + "</assembly>");
            }

            assembliesXml.Append("\r\n  </ignored_assemblies>");

            return assembliesXml.ToString();
        }
    }

    /// <summary>
    /// Once both section tags are found, the list is cleared, so an empty section leaves no ignored
    /// assemblies.
    /// </summary>
    private static void LoadIgnoredAssembliesXml(string xml)
    {
        int firstNode = Strings.GetFirstIndex(xml, "<ignored_assemblies>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</ignored_assemblies", firstNode);
            if (lastNode > -1)
            {
                settingsData.IgnoredAssemblies.Clear();

                int index = Strings.GetFirstIndex(xml, "<assembly>", firstNode + 1);
                while (index > -1 && index < lastNode)
                {
                    // Each value is read between its open tag and the first close tag after it.
                    int firstTagIndex = Strings.GetFirstIndex(xml, "</assembly>", index);
                    if (firstTagIndex == -1)
                    {
                        break;
                    }

                    string name = XmlHelpers.GetElementValue(xml, "assembly", index, firstTagIndex);
                    settingsData.IgnoredAssemblies.Add(name);

                    index = Strings.GetFirstIndex(xml, "<assembly>", index + 1);
                }
            }
        }
    }

    public static IReadOnlyList<string> IgnoredAssemblies
    {
        get
        {
            return settingsData.IgnoredAssemblies;
        }
    }

    public static void SetIgnoredAssemblies(List<string> ignoredAssemblies)
    {
        // Stores the caller's list by reference.
        settingsData.IgnoredAssemblies = ignoredAssemblies;
    }

    public static void AddIgnoredAssembly(string ignoredAssembly)
    {
        // Does not check for an existing entry, so the same name can appear twice. The lookup
        // below still works, and the XML then lists it twice.
        settingsData.IgnoredAssemblies.Add(ignoredAssembly);
    }

    public static bool IsIgnoredCoreAssembly(string name)
    {
        // An exact, case-sensitive match against the list.
        return settingsData.IgnoredAssemblies.Contains(name);
    }
    //IGNORED ASSEMBLIES FUNCTIONS-------------------------------------------------------------(END)


   //DOT NET CORE SDKS XML FUNCTIONS-------------------------------------------------------(START)

    private static void LoadDotnetFrameworkAssembliesXml(string xml)
    {
        // Turns .NET Framework assembly names into .NET SDK assembly names. Names from <file_name>
        // and <assembly_name> elements in the section are pooled, and each known name is sorted
        // into a base, WindowsForms or WPF set, some under a different name. Unknown names are
        // dropped. The base set is added to the base SDK entry, and one desktop set may pick the
        // optional SDK.
        int firstNode = Strings.GetFirstIndex(xml, "<dotnetframework_snippet_and_folder_assemblies>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</dotnetframework_snippet_and_folder_assemblies", firstNode);
            if (lastNode > -1)
            {
                // A set, so a name listed under both element kinds, or twice, is handled once.
                var names = new HashSet<string>();

                int namesIndex = Strings.GetFirstIndex(xml, "<file_name>", firstNode + 1);
                while (namesIndex > -1 && namesIndex < lastNode)
                {
                    int firstTagIndex1 = Strings.GetFirstIndex(xml, "</file_name>", namesIndex);
                    if (firstTagIndex1 == -1)
                    {
                        break;
                    }

                    string name = XmlHelpers.GetElementValue(xml, "file_name", namesIndex, firstTagIndex1);
                    names.Add(name);

                    namesIndex = Strings.GetFirstIndex(xml, "<file_name>", namesIndex + 1);
                }

                // The second scan starts again at the section start, so both element kinds are
                // collected wherever they sit inside the section.
                int assembliesIndex = Strings.GetFirstIndex(xml, "<assembly_name>", firstNode + 1);
                while (assembliesIndex > -1 && assembliesIndex < lastNode)
                {
                    int firstTagIndex2 = Strings.GetFirstIndex(xml, "</assembly_name>", assembliesIndex);
                    if (firstTagIndex2 == -1)
                    {
                        break;
                    }

                    string assemblyName = XmlHelpers.GetElementValue(xml, "assembly_name", assembliesIndex, firstTagIndex2);
                    names.Add(assemblyName);

                    assembliesIndex = Strings.GetFirstIndex(xml, "<assembly_name>", assembliesIndex + 1);
                }

                var netCoreAssemblies = new HashSet<string>();
                var windowsFormsAssemblies = new HashSet<string>();
                var wpfAssemblies = new HashSet<string>();

                foreach (var name in names)
                {
                    // Most framework names carry over unchanged. Some are renamed:
                    // "System.Numerics" becomes "System.Runtime.Numerics" and "System.Data"
                    // becomes "System.Data.Common".
                    switch (name)
                    {
                        case "System.Configuration":
                        case "System.Data.DataSetExtensions":
                        case "System.Linq":
                        case "System.Threading":
                        case "System.Threading.Tasks":
                        case "System.Web":
                        case "System.Xml":
                        case "System.Net":

                        case "System.ComponentModel.DataAnnotations":
                        case "System.Diagnostics.Tracing":
                        case "System.IO.Compression":
                        case "System.ServiceProcess":
                        case "System.IO.Compression.FileSystem":
                        case "System.Net.Http":
                        case "System.Security":
                        case "System.Xml.Linq":
                        case "System.ServiceModel.Web":
                        case "System.Transactions":
                        case "System.Xml.Serialization":
                            netCoreAssemblies.Add(name);
                            break;
                        case "System.Numerics":
                            netCoreAssemblies.Add("System.Runtime.Numerics");
                            break;
                        case "System.Data":
                            netCoreAssemblies.Add("System.Data.Common");
                            break;
                        case "System.Windows.Forms":
                            windowsFormsAssemblies.Add(name);
                            break;
                        // One framework name feeds two sets: "System.Drawing" adds
                        // "System.Drawing.Primitives" to the base set and "System.Drawing.Common"
                        // to the WindowsForms set.
                        case "System.Drawing":
                            netCoreAssemblies.Add("System.Drawing.Primitives");
                            windowsFormsAssemblies.Add("System.Drawing.Common");
                            break;
                        // These names mark a WPF project and are kept as they are.
                        case "System.Xaml":
                        case "WindowsBase":
                        case "PresentationCore":
                        case "PresentationFramework":
                        case "System.Windows.Presentation":
                            wpfAssemblies.Add(name);
                            break;
                    }

                }

                // The base SDK entry is created if it is missing, then extended without
                // duplicates. Assemblies already listed are kept.
                if (!settingsData.DotnetCoreSdks.ContainsKey(NetSdk))
                {
                    settingsData.DotnetCoreSdks.Add(NetSdk, new DotnetCoreSdkData(NetSdk, CoreFrameworkName));
                }
                foreach (var assemblyName in netCoreAssemblies)
                {
                    if (!settingsData.DotnetCoreSdks[NetSdk].Assemblies.Contains(assemblyName))
                    {
                        settingsData.DotnetCoreSdks[NetSdk].Assemblies.Add(assemblyName);
                    }
                }

                // An optional SDK is chosen only when none was loaded. WPF wins when both kinds of
                // names appear: a list with System.Windows.Forms and PresentationCore picks WPF,
                // and the WindowsForms set, including "System.Drawing.Common", is not added
                // anywhere. When a name is already set, neither desktop set is added.
                if (settingsData.OptionalSdkName == "")
                {
                    if (wpfAssemblies.Count > 0)
                    {
                        settingsData.OptionalSdkName = WpfSdk;
                        if (!settingsData.DotnetCoreSdks.ContainsKey(WpfSdk))
                        {
                            settingsData.DotnetCoreSdks.Add(WpfSdk, new DotnetCoreSdkData(WpfSdk, WindowsDesktopFrameworkName));
                        }
                        foreach (var assemblyName in wpfAssemblies)
                        {
                            if (!settingsData.DotnetCoreSdks[WpfSdk].Assemblies.Contains(assemblyName))
                            {
                                settingsData.DotnetCoreSdks[WpfSdk].Assemblies.Add(assemblyName);
                            }
                        }
                    }
                    else if (windowsFormsAssemblies.Count > 0)
                    {
                        settingsData.OptionalSdkName = WindowsFormsSdk;
                        if (!settingsData.DotnetCoreSdks.ContainsKey(WindowsFormsSdk))
                        {
                            settingsData.DotnetCoreSdks.Add(WindowsFormsSdk, new DotnetCoreSdkData(WindowsFormsSdk, WindowsDesktopFrameworkName));
                        }
                        foreach (var assemblyName in windowsFormsAssemblies)
                        {
                            if (!settingsData.DotnetCoreSdks[WindowsFormsSdk].Assemblies.Contains(assemblyName))
                            {
                                settingsData.DotnetCoreSdks[WindowsFormsSdk].Assemblies.Add(assemblyName);
                            }
                        }
                    }
                }

            }
        }
    }

    private static string OptionalSdkXml
    {
        get
        {
            // Writes only the name, inside the newer section tag; an empty value means no optional
            // SDK.
            var sdkXml = new StringBuilder();

            sdkXml.Append("\r\n  <dotnetcore_snippet_and_folder_optional_sdk>");
            sdkXml.Append("\r\n    <optional_sdk_name>" + settingsData.OptionalSdkName + "</optional_sdk_name>");
            sdkXml.Append("\r\n  </dotnetcore_snippet_and_folder_optional_sdk>");

            return sdkXml.ToString();
        }
    }

    /// <summary>
    /// Reads the name from the newer section first. If the alternative section is present, it
    /// overrides that value, and there optional_sdk_name is tried before sdk_name. When neither
    /// section exists, the current value is kept. A name equal to the base SDK ends up as "", so
    /// storing the base SDK as optional is the same as storing none.
    /// </summary>
    private static void LoadOptionalSdkXml(string xml)
    {
        int firstNode = Strings.GetFirstIndex(xml, "<dotnetcore_snippet_and_folder_optional_sdk>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</dotnetcore_snippet_and_folder_optional_sdk", firstNode);
            if (lastNode > -1)
            {
                // The element is searched only between the section's open and close tags.
                settingsData.OptionalSdkName = XmlHelpers.GetElementValue(xml, "optional_sdk_name", firstNode, lastNode);
            }
        }

        firstNode = Strings.GetFirstIndex(xml, "<dotnetcore_snippet_and_folder_assemblies>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</dotnetcore_snippet_and_folder_assemblies", firstNode);
            if (lastNode > -1)
            {
                settingsData.OptionalSdkName = XmlHelpers.GetElementValue(xml, "optional_sdk_name", firstNode, lastNode);
                // The alternative section may hold the name as sdk_name instead.
                if (settingsData.OptionalSdkName.Length == 0)
                {
                    settingsData.OptionalSdkName = XmlHelpers.GetElementValue(xml, "sdk_name", firstNode, lastNode);
                }
            }
        }

        if (settingsData.OptionalSdkName == NetSdk)
        {
            settingsData.OptionalSdkName = "";
        }
    }

    public static DotnetCoreSdkData OptionalSdk
    {
        get
        {
            // Returns null when no name is set or the name has no entry in DotnetCoreSdks.
            // Otherwise it returns the live entry.
            if (settingsData.OptionalSdkName.Length > 0 && settingsData.DotnetCoreSdks.ContainsKey(settingsData.OptionalSdkName))
            {
                return settingsData.DotnetCoreSdks[settingsData.OptionalSdkName];
            }
            return null;
        }
    }

    public static void SetOptionalSdkName(string name)
    {
        // The name is not checked against DotnetCoreSdks or cleared when it equals the base SDK,
        // unlike the loader. An unknown name makes OptionalSdk return null.
        settingsData.OptionalSdkName = name;
    }

    private static string DotnetCoreSdksXml
    {
        get
        {
            // Writes each SDK's folder and its assemblies as <file_name> entries, never <path>
            // entries, so a reload goes through the file-name branch of
            // LoadDotnetCoreProjectSdksXml.
            var sb = new StringBuilder();
            sb.Append("\r\n  <dotnetcore_project_sdks>");
            bool first = true;
            foreach (var key in settingsData.DotnetCoreSdks.Keys)
            {
                if (!first)
                {
                    sb.Append("\r\n");
                }
                else
                {
                    first = false;
                }
                sb.Append("\r\n    <sdk>");
                sb.Append("\r\n      <sdk_name>" + key + "</sdk_name>");
                sb.Append("\r\n      <sdk_folder>" + settingsData.DotnetCoreSdks[key].FolderName + "</sdk_folder>");
                sb.Append("\r\n      <assemblies>");
                foreach (var innerKey in settingsData.DotnetCoreSdks[key].Assemblies)
                {
                    sb.Append("\r\n        <file_name>" + innerKey + "</file_name>");
                }
                sb.Append("\r\n      </assemblies>");
                sb.Append("\r\n    </sdk>");
            }
            sb.Append("\r\n  </dotnetcore_project_sdks>");


            return sb.ToString();
        }
    }

    /// <summary>
    /// Rebuilds DotnetCoreSdks from &lt;sdk&gt; blocks. Each block gives a name, an optional
    /// folder, and either &lt;file_name&gt; assemblies or, when UserDotNetSdkFolderPath is set,
    /// &lt;path&gt; entries whose file names become assemblies. Blocks with neither assemblies nor
    /// a folder are skipped. LoadDefaultSdks runs at the end whether or not the section exists,
    /// restoring any of the four standard SDKs the XML lacked.
    /// </summary>
    private static void LoadDotnetCoreProjectSdksXml(string xml)
    {
        int firstNode = Strings.GetFirstIndex(xml, "<dotnetcore_project_sdks>");
        if (firstNode > -1)
        {
            int lastNode = Strings.GetFirstIndex(xml, "</dotnetcore_project_sdks", firstNode);
            if (lastNode > -1)
            {
                // Cleared only when both section tags exist; otherwise the current SDKs stay and
                // only the defaults are topped up.
                settingsData.DotnetCoreSdks.Clear();

                int index = Strings.GetFirstIndex(xml, "<sdk>", firstNode + 1);
                while (index > -1 && index < lastNode)
                {
                    // Every child search below is bounded by this first </sdk>.
                    int firstCloseTagIndex = Strings.GetFirstIndex(xml, "</sdk>", index);
                    if (firstCloseTagIndex == -1)
                    {
                        break;
                    }

                    string sdkName = XmlHelpers.GetElementValue(xml, "sdk_name", index, firstCloseTagIndex);
                    string sdkFolder = XmlHelpers.GetElementValue(xml, "sdk_folder", index, firstCloseTagIndex);
                    // A known SDK name with no folder in the XML gets its framework folder; for
                    // example, a WebSdk block without <sdk_folder> gets AspNetCoreFrameworkName.
                    // Other names keep "" here and may get a folder derived from paths below.
                    if (sdkFolder.Length == 0)
                    {
                        if (sdkName == NetSdk)
                        {
                            sdkFolder = CoreFrameworkName;
                        }
                        else if (sdkName == WindowsFormsSdk)
                        {
                            sdkFolder = WindowsDesktopFrameworkName;
                        }
                        else if (sdkName == WpfSdk)
                        {
                            sdkFolder = WindowsDesktopFrameworkName;
                        }
                        else if (sdkName == WebSdk)
                        {
                            sdkFolder = AspNetCoreFrameworkName;
                        }
                    }

                    var assemblies = new List<string>();
                    // File names are searched from just inside this block up to its close tag.
                    int index2 = Strings.GetFirstIndex(xml, "<file_name>", index + 1);
                    while (index2 > -1 && index2 < firstCloseTagIndex)
                    {
                        int firstTagIndex2 = Strings.GetFirstIndex(xml, "</file_name>", index2);
                        if (firstTagIndex2 == -1)
                        {
                            break;
                        }
                        string assemblyName = XmlHelpers.GetElementValue(xml, "file_name", index2, firstTagIndex2);

                        assemblies.Add(assemblyName);

                        index2 = firstTagIndex2;

                        index2 = Strings.GetFirstIndex(xml, "<file_name>", index2 + 1);
                    }

                    // An SDK name repeated in a later block makes Add throw ArgumentException,
                    // which ImportFromXml catches.
                    if (assemblies.Count > 0)
                    {
                        settingsData.DotnetCoreSdks.Add(sdkName, new DotnetCoreSdkData(sdkName, sdkFolder));
                        settingsData.DotnetCoreSdks[sdkName].Assemblies.AddRange(assemblies);
                    }
                    else if (sdkFolder.Length == 0)
                    {
                        index = Strings.GetFirstIndex(xml, "<sdk>", index + 1);
                        continue;
                    }

                    // Path entries are read only when the user's .NET root is known.
                    if (UserDotNetSdkFolderPath.Length > 0)
                    {
                        string defaultSdkFolder;
                        // Chooses the folder that paths for this SDK are expected to sit under.
                        // The two desktop SDKs share one folder, and an unknown SDK name gets "",
                        // which keeps its paths as given.
                        if (sdkName == NetSdk)
                        {
                            defaultSdkFolder = CoreFx_DotNet5_FolderPath;
                        }
                        else if (sdkName == WindowsFormsSdk || sdkName == WpfSdk)
                        {
                            defaultSdkFolder = WindowsFxCoreDesktop_FolderPath;
                        }
                        else if (sdkName == WebSdk)
                        {
                            defaultSdkFolder = AspNetCore_FolderPath;
                        }
                        else
                        {
                            defaultSdkFolder = "";
                        }

                        var paths = new List<string>();
                        var dllFileNames = new List<string>();
                        int index3 = Strings.GetFirstIndex(xml, "<path>", index + 1);
                        while (index3 > -1 && index3 < firstCloseTagIndex)
                        {
                            int firstTagIndex3 = Strings.GetFirstIndex(xml, "</path>", index3);
                            if (firstTagIndex3 == -1)
                            {
                                break;
                            }
                            string path = XmlHelpers.GetElementValue(xml, "path", index3, firstTagIndex3);
                            // A path that does not begin with the default folder is moved into it,
                            // keeping only the text after the position Strings.GetLastIndex
                            // returns, or the whole path when that is -1.
                            if (defaultSdkFolder.Length > 0 && !Strings.BeginsWith(path, defaultSdkFolder))
                            {
                                string filename;
                                var lastFolderSep = Strings.GetLastIndex(path);
                                if (lastFolderSep > -1)
                                {
                                    filename = path.Substring(lastFolderSep + 1);
                                }
                                else
                                {
                                    filename = path;
                                }
                                path = defaultSdkFolder + Path.DirectorySeparatorChar + filename;
                            }

                            paths.Add(path);
                            // The assembly name is the file name without its extension, so
                            // ".../System.Linq.dll" gives "System.Linq".
                            dllFileNames.Add(System.IO.Path.GetFileNameWithoutExtension(path));

                            index3 = firstTagIndex3;

                            index3 = Strings.GetFirstIndex(xml, "<path>", index3 + 1);
                        }

                        if (paths.Count > 0)
                        {
                            // A folder is derived only when the XML gave none and the name is not
                            // one of the four known SDKs. The folder is the first path cut at the
                            // index Strings.GetLastIndex returns, with the user root and a
                            // separator removed from the front. When that prefix does not match,
                            // sdkFolder stays "".
                            if (sdkFolder.Length == 0)
                            {
                                // the path is the 1st path minus the file and 1st folder reference
                                var dotnetSdkFolderPath = paths[0];
                                var firstSepIndex = Strings.GetLastIndex(dotnetSdkFolderPath);
                                if (firstSepIndex > -1)
                                {
                                    dotnetSdkFolderPath = dotnetSdkFolderPath.Substring(0, firstSepIndex);
                                }
                                if (Strings.BeginsWith(dotnetSdkFolderPath, UserDotNetSdkFolderPath + Path.DirectorySeparatorChar))
                                {
                                    sdkFolder = dotnetSdkFolderPath.Substring((UserDotNetSdkFolderPath + Path.DirectorySeparatorChar).Length);
                                }
                            }

                            settingsData.DotnetCoreSdks.Add(sdkName, new DotnetCoreSdkData(sdkName, sdkFolder));
                            settingsData.DotnetCoreSdks[sdkName].Assemblies.AddRange(dllFileNames);
                        }
                        else if (sdkFolder.Length == 0)
                        {
                            index = Strings.GetFirstIndex(xml, "<sdk>", index + 1);
                            continue;
                        }
                    }

                    // Continues after this block's close tag, so its <file_name> and <path> tags
                    // are not rescanned.
                    index = firstCloseTagIndex;

                    index = Strings.GetFirstIndex(xml, "<sdk>", index + 1);
                }
            }
        }

        // Runs even when the section is missing, so the four standard SDK entries always exist
        // after a load.
        LoadDefaultSdks();
    }

    private static void LoadDefaultSdks()
    {
        // TryAdd keeps entries that were loaded, folders included, and adds only the missing ones.
        settingsData.DotnetCoreSdks.TryAdd(NetSdk, new DotnetCoreSdkData(NetSdk, CoreFrameworkName));
        settingsData.DotnetCoreSdks.TryAdd(WindowsFormsSdk, new DotnetCoreSdkData(WindowsFormsSdk, WindowsDesktopFrameworkName));
        settingsData.DotnetCoreSdks.TryAdd(WpfSdk, new DotnetCoreSdkData(WpfSdk, WindowsDesktopFrameworkName));
        settingsData.DotnetCoreSdks.TryAdd(WebSdk, new DotnetCoreSdkData(WebSdk, AspNetCoreFrameworkName));

        // Defaults fill only empty lists, so an SDK whose XML listed even one assembly keeps just
        // that list. The web SDK never gets default assemblies. The indexers cannot miss, because
        // the TryAdd calls above created all four keys.
        if (settingsData.DotnetCoreSdks[NetSdk].Assemblies.Count == 0)
        {
            settingsData.DotnetCoreSdks[NetSdk].Assemblies.AddRange(DefaultNetSdkAssemblies);
        }
        if (settingsData.DotnetCoreSdks[WindowsFormsSdk].Assemblies.Count == 0)
        {
            settingsData.DotnetCoreSdks[WindowsFormsSdk].Assemblies.AddRange(DefaultWindowsFormsSdkAssemblies);
        }
        if (settingsData.DotnetCoreSdks[WpfSdk].Assemblies.Count == 0)
        {
            settingsData.DotnetCoreSdks[WpfSdk].Assemblies.AddRange(DefaultWpfSdkAssemblies);
        }
    }

    public static DotnetCoreSdkData DotnetCoreDefaultSdk
    {
        get
        {
            // Returns the live base SDK entry. It can be null only after SetDotnetCoreSdks has
            // installed a dictionary without that key.
            if (settingsData.DotnetCoreSdks.TryGetValue(NetSdk, out var data))
            {
                return data;
            }
            return null;
        }
    }

    public static Dictionary<string, DotnetCoreSdkData> DotnetCoreSdks
    {
        get
        {
            // Returns a copy: new entries with the same name and folder, and the assembly names
            // copied into new lists. Unlike most getters here, editing the result does not touch
            // the stored SDKs until it is passed to SetDotnetCoreSdks.
            var sdks = new Dictionary<string, DotnetCoreSdkData>();
            foreach (var key in settingsData.DotnetCoreSdks.Keys)
            {
                sdks.Add(key, new DotnetCoreSdkData(key, settingsData.DotnetCoreSdks[key].FolderName));
                foreach (var name in settingsData.DotnetCoreSdks[key].Assemblies)
                {
                    sdks[key].Assemblies.Add(name);
                }
            }
            return sdks;
        }
    }

    public static void SetDotnetCoreSdks(Dictionary<string, DotnetCoreSdkData> sdks)
    {
        // Stores the caller's dictionary by reference. LoadDefaultSdks does not run here, so
        // missing standard SDKs stay missing until SetDefaults or the next SDK load.
        settingsData.DotnetCoreSdks = sdks;
    }

    /// <summary>
    /// Builds a new list on each read. Two private assemblies are added whenever
    /// AppCore.NetCoreVersion is anything other than None.
    /// </summary>
    private static IReadOnlyList<string> DefaultNetSdkAssemblies {
        get
        {
            var list = new List<string>
            {
                "System.Collections",
                "System.Collections.Concurrent",
                "System.Collections.Immutable",
                "System.Collections.NonGeneric",
                "System.Console",
                "System.Data.Common",
                "System.Drawing.Primitives",
                "System.Linq",
                "System.Linq.Expressions",
                "System.Net.Http",
                "System.Runtime.Numerics",
                "System.Text.RegularExpressions",
                "System.Threading"
            };
            if (AppCore.NetCoreVersion != NetCoreVersion.None)
            {
                list.Add("System.Private.Uri");
                list.Add("System.Private.Xml");
            }
            return list;
        }
    }

    /// <summary>
    /// A new collection on each read, whose items LoadDefaultSdks copies into the SDK's own list.
    /// </summary>
    private static IReadOnlyList<string> DefaultWindowsFormsSdkAssemblies
    {
        get { return ["System.Drawing.Common", "System.Windows.Forms", "System.Windows.Forms.Primitives", "System.Windows.Forms.Design"]; }
    }

    /// <summary>
    /// The WPF defaults also include assemblies that the framework-assemblies loader never maps,
    /// such as PresentationUI.
    /// </summary>
    private static IReadOnlyList<string> DefaultWpfSdkAssemblies
    {
        get { return ["PresentationCore", "PresentationFramework", "PresentationUI", "System.Windows.Presentation", "System.Xaml", "WindowsBase"]; }
    }
}
