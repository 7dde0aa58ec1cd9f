/// <summary>Code-aware searching for the string interpolation and member conversions; the work is done by <see cref="LineScanner"/>.</summary>
internal static class CodeSearch
{
    /// <summary>
    /// Splits only at separators that are not inside a literal.
    /// </summary>
    public static List<string> SplitTopLevel(string text, char separator) => LineScanner.SplitOutsideLiterals(text, separator, false);

    public static int IndexOfOutsideComments(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOfToken(text, value, startIndex, caseSensitive);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>True if the quote at index is escaped by an odd number of backslashes directly before it.</summary>
    public static bool IsEscapedQuote(string text, int index)
    {
        // Counts the unbroken run of backslashes just before index. An even count pairs off into
        // escaped backslashes and leaves the quote unescaped, so \\" ends a string.
        int backslashes = 0;
        for (int i = index - 1; i >= 0 && text[i] == '\\'; i--)
            backslashes++;

        return backslashes % 2 == 1;
    }
}
