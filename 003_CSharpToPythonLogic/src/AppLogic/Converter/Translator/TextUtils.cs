/// <summary>Code-aware expression scanning; the work is done by <see cref="LineScanner"/>.</summary>
internal static class TextUtils
{
    public static bool NextTokenIs(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace, caseSensitive);

    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => LineScanner.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static int FindWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner._g2002(text, word, startIndex, caseSensitive);

    public static char NextNonSpace(string text, int index) => LineScanner._g2015(text, index);

    public static int CountChar(string text, char value) => LineScanner.CountOccurrences(text, value.ToString());
}
