/// <summary>Code-aware expression scanning; the work is done by <see cref="_g1960"/>.</summary>
internal static class TextUtils
{
    public static bool NextTokenIs(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => _g1960.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace, caseSensitive);

    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => _g1960.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static int FindWord(string text, string word, int startIndex, bool caseSensitive) => _g1960._g2002(text, word, startIndex, caseSensitive);

    public static char NextNonSpace(string text, int index) => _g1960._g2015(text, index);

    public static int CountChar(string text, char value) => _g1960.CountOccurrences(text, value.ToString());
}
