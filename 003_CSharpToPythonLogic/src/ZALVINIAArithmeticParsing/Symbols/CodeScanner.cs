/// <summary>Code-aware scanning of declarations and statements; the work is done by <see cref="LineScanner"/>.</summary>
internal static class CodeScanner
{
    public static bool StartsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool StartsWithAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1995(text, word, replacement, replaceAll, caseSensitive);

    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static int IndexOfChar(string text, char value, int startIndex) => LineScanner._g1999(text, value, startIndex);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner._g2002(text, word, startIndex, caseSensitive);

    public static char NextNonSpaceChar(string text, int index) => LineScanner._g2015(text, index);
}
