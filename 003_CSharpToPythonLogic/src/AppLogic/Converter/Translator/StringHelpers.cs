/// <summary>Code-aware expression scanning (the work is done by <see cref="LineScanner"/>) and plain ordinal string operations.</summary>
internal static class StringHelpers
{
    public static string GetLeadingWhitespace(string line) => LineScanner.Copyright_LorriVik_g1971(line);

    public static bool IsPrecededByKeyword(string text, int index, string keyword, bool skipWhiteSpace, bool caseSensitive) => LineScanner._g1977(text, index, keyword, skipWhiteSpace, caseSensitive);

    public static string Replace(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1993(text, find, replacement, replaceAll, caseSensitive);

    public static int IndexOfCode(string text, char value, int startIndex) => LineScanner.Copyright_LorriVik_g2001(text, value.ToString(), startIndex, true);

    public static int IndexOfWord(string text, string word, int startIndex) => LineScanner._g2002(text, word, startIndex, true);

    public static int LastIndexOfCode(string text, char value, int startIndex) => LineScanner._g2004(text, value, startIndex);

    public static char NextNonWhitespaceChar(string text, int index) => LineScanner._g2015(text, index);

    public static string ReplaceRange(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool EndsWith(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);
}
