namespace CSharpToPythonLogic;

/// <summary>Plain ordinal string operations (settings XML, paths) and code-aware scanning (done by <see cref="LineScanner"/>).</summary>
internal static class Strings
{
    public static int GetFirstIndex(string text, string value) => StringExtensions.IndexOfOrdinal(text, value);

    /// <summary>Ordinal index of value at or after startIndex; -1 if absent or if startIndex is past the end.</summary>
    public static int GetFirstIndex(string text, string value, int startIndex)
    {
        if (startIndex > text.Length)
            return -1;

        // A negative start is clamped to 0.
        return StringExtensions.IndexOfOrdinal(text, value, Math.Max(startIndex, 0));
    }

    /// <summary>Index of the last folder separator ('/' or '\') in a path; -1 if none.</summary>
    public static int GetLastIndex(string path) => StringExtensions.LastIndexOfSlash(path);

    public static bool BeginsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool EqualsIgnoreCase(string text, string value) => StringExtensions.EqualsIgnoreCase(text, value);

    /// <summary>
    /// Unlike the ordinal helpers above, these go through LineScanner and skip string literals.
    /// </summary>
    public static string Replace(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceOutsideLiterals(text, find, replacement, replaceAll, caseSensitive);

    public static List<string> Split(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static int IndexOfToken(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOfToken(text, value, startIndex, caseSensitive);

    /// <summary>
    /// This returns LineScanner.PreviousNonSpaceChar, not simply text[index].
    /// </summary>
    public static char GetChar(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    /// <summary>A type name without its generic argument list ("List&lt;int&gt;" gives "List").</summary>
    public static string NonGeneric(string typeName)
    {
        // Only the first '<' counts, so "Dictionary<string, List<int>>" gives "Dictionary".
        int open = typeName.IndexOf('<');
        return open < 0 ? typeName.Trim() : typeName.Substring(0, open).Trim();
    }
}
