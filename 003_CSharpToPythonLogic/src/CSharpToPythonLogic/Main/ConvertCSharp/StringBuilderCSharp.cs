using System.IO;

/// <summary>Plain ordinal string operations on source lines (not literal-aware).</summary>
internal static class StringBuilderCSharp
{
    /// <summary>Replaces count characters at index with replacement.</summary>
    public static string ReplaceAt(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool EndsWith(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);

    public static string RemoveSpaces(string text) => StringExtensions.RemoveSpaces(text);

    public static int IndexOf(string text, string value) => StringExtensions.IndexOfOrdinal(text, value);

    /// <summary>Ordinal index of value at or after startIndex; -1 if absent or if startIndex is past the end.</summary>
    public static int IndexOf(string text, string value, int startIndex)
    {
        if (startIndex > text.Length)
            return -1;

        return StringExtensions.IndexOfOrdinal(text, value, Math.Max(startIndex, 0));
    }

    public static int LastIndexOf(string text, string value) => StringExtensions.LastIndexOfOrdinal(text, value);

    /// <summary>Ordinal index of the last occurrence of value that lies within [0, startIndex]; -1 if absent or if startIndex is negative.</summary>
    public static int LastIndexOf(string text, string value, int startIndex)
    {
        if (startIndex < 0 || text.Length == 0)
            return -1;

        return StringExtensions.LastIndexOfOrdinal(text, value, Math.Min(startIndex, text.Length - 1));
    }

    /// <summary>True if the file name of path is fileName (ignoring case), e.g. "Properties/AssemblyInfo.cs" and "AssemblyInfo.cs".</summary>
    public static bool PathEndsWith(string path, string fileName)
    {
        if (string.IsNullOrEmpty(path))
            return false;

        string name = Path.GetFileName(path.Replace('\\', '/'));
        return StringExtensions.EqualsIgnoreCase(name, fileName);
    }
}
