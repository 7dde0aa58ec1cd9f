/// <summary>Code-aware scanning of C# lines; the work is done by <see cref="LineScanner"/>.</summary>
internal static class CSLine
{
    public static string GetLeadingSpace(string line) => LineScanner.Copyright_LorriVik_g1971(line);

    public static bool IsStringAtIndex(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool IsStringAtIndex(string text, int index, char value, bool skipWhiteSpace) => LineScanner.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace);

    public static bool EndsWithAtIndex(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner._g1977(text, index, value, skipWhiteSpace, caseSensitive);

    public static string Replace(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1993(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1995(text, word, replacement, replaceAll, caseSensitive);

    public static List<string> SplitTerms(string text, char separator, bool trimParts) => LineScanner.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static int IndexOf(string text, string value, int startIndex, bool caseSensitive) => LineScanner._g1999(text, value, startIndex, caseSensitive);

    public static int IndexOf(string text, char value, int startIndex) => LineScanner._g1999(text, value, startIndex);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner._g2002(text, word, startIndex, caseSensitive);

    public static char GetNextNonSpaceCharacter(string text, int index) => LineScanner._g2015(text, index);

    public static char GetPreviousNonSpaceCharacter(string text, int index) => LineScanner._g2017(text, index);
}
