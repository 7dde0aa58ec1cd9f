/// <summary>Code-aware word and identifier scanning for declarations and member references; the work is done by <see cref="LineScanner"/>.</summary>
internal static class TextAssistant
{
    public static bool IsWordAt(string text, int index, string word, bool skipWhiteSpace, bool caseSensitive) => LineScanner.Copyright_LorriVik_g1976(text, index, word, skipWhiteSpace, caseSensitive);

    public static string ReplaceKeyword(string text, string keyword, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1995(text, keyword, replacement, replaceAll, caseSensitive);

    public static string ReplaceIdentifier(string text, string identifier, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1995(text, identifier, replacement, replaceAll, caseSensitive);

    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => LineScanner.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static int IndexOfIdentifier(string text, string identifier, int startIndex, bool caseSensitive) => LineScanner._g2002(text, identifier, startIndex, caseSensitive);

    public static int IndexOfWholeWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner._g2002(text, word, startIndex, caseSensitive);

    public static void NormalizeWhitespace(ref string line) => LineScanner._g2003(ref line);
}
