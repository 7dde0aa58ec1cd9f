using System.IO;
using System.Linq;

/// <summary>
/// String and folder helpers of the options files (ApplicationOptions).
/// </summary>
internal static class OptionsFileExtensions
{
    public static bool EndsWithText(this string text, string value) => StringExtensions.EndsWithOrdinal(text, value);

    /// <summary>
    /// The name of the last sub-folder of a folder: version names ("9.0.4", "10.0.0-rc.1") in version order, a
    /// pre-release before its release, and other names before them; empty when the folder has none.
    /// </summary>
    public static string GetLastSubdirectoryAlphabetical(this string folder)
    {
        return Directory.GetDirectories(folder)
            .Select(Path.GetFileName)
            .OrderBy(name => VersionOf(name) ?? new Version(0, 0))
            .ThenBy(name => name.IndexOf('-') > -1 ? 0 : 1)
            .ThenBy(name => name, StringComparer.Ordinal)
            .LastOrDefault() ?? "";
    }

    private static Version VersionOf(string name)
    {
        int suffix = name.IndexOf('-');
        return Version.TryParse(suffix > -1 ? name.Substring(0, suffix) : name, out Version version) ? version : null;
    }
}
