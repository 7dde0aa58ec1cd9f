/// <summary>Code-aware expression scanning (the work is done by <see cref="LineScanner"/>) and plain ordinal string operations.</summary>
internal static class StringHelpers
{
    public static string GetLeadingWhitespace(string line) => LineScanner.Indentation(line);

    /// <summary>
    /// Passes index unchanged to LineScanner.EndsAt, the call ObjectAccessConverter makes with
    /// start - 1 to find a '!' just before an expression.
    /// </summary>
    public static bool IsPrecededByKeyword(string text, int index, string keyword, bool skipWhiteSpace, bool caseSensitive) => LineScanner.EndsAt(text, index, keyword, skipWhiteSpace, caseSensitive);

    public static string Replace(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceOutsideLiterals(text, find, replacement, replaceAll, caseSensitive);

    /// <summary>
    /// The char becomes a one-character string because IndexOfToken takes a string, and the last
    /// argument is always true.
    /// </summary>
    public static int IndexOfCode(string text, char value, int startIndex) => LineScanner.IndexOfToken(text, value.ToString(), startIndex, true);

    public static int IndexOfWord(string text, string word, int startIndex) => LineScanner.IndexOfWord(text, word, startIndex, true);

    /// <summary>
    /// Unlike IndexOfCode, the char is passed unconverted to a different LineScanner search,
    /// LastIndexOfWord.
    /// </summary>
    public static int LastIndexOfCode(string text, char value, int startIndex) => LineScanner.LastIndexOfWord(text, value, startIndex);

    /// <summary>
    /// Same call as TextUtils.NextNonSpace, so the two give the same character for the same text
    /// and index.
    /// </summary>
    public static char NextNonWhitespaceChar(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static string ReplaceRange(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool EndsWith(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);
}
