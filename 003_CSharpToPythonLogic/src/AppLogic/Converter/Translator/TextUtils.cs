/// <summary>Code-aware expression scanning; the work is done by <see cref="LineScanner"/>.</summary>
internal static class TextUtils
{
    public static bool NextTokenIs(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    /// <summary>
    /// Same splitter ObjectAccessConverter uses to check that an Equals call has exactly one
    /// argument.
    /// </summary>
    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    /// <summary>
    /// Unlike StringHelpers.IndexOfWord, which always passes true, the caller picks the last
    /// argument here.
    /// </summary>
    public static int FindWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    public static char NextNonSpace(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    /// <summary>
    /// The char is turned into a one-character string for CountOccurrences.
    /// </summary>
    public static int CountChar(string text, char value) => LineScanner.CountOccurrences(text, value.ToString());
}
