/// <summary>Code-aware line scanning for the C# normalisation pass; the work is done by <see cref="LineScanner"/>.</summary>
internal static class Utility
{
    public static string LeadingWhitespace(string line) => LineScanner.Copyright_LorriVik_g1971(line);

    public static List<string> SplitLines(string text) => LineScanner._g1975(text);

    public static bool StartsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool StartsWithAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace);

    public static bool EndsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner._g1977(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool EndsWithAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner._g1977(text, index, value, skipWhiteSpace);

    public static int SkipStringLiteral(string text, int index) => LineScanner.Copyright_LorriVik_g1991(text, index);

    public static int SkipCharLiteral(string text, int index) => LineScanner.Copyright_LorriVik_g1991(text, index);

    public static int StringLiteralStartIndex(string text, int closeIndex) => LineScanner.LiteralStartIndex(text, closeIndex);

    public static bool IsInsideLiteral(string text, int index) => LineScanner.IsInsideLiteral(text, index);

    public static string ReplaceOutsideStrings(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1993(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceAllOutsideStrings(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1993(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1995(text, word, replacement, replaceAll, caseSensitive);

    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static int IndexOfOutsideStrings(string text, string value, int startIndex, bool caseSensitive) => LineScanner._g1999(text, value, startIndex, caseSensitive);

    public static int IndexOfOutsideStrings(string text, char value, int startIndex) => LineScanner._g1999(text, value, startIndex);

    public static int IndexOfCode(string text, string value, int startIndex, bool caseSensitive) => LineScanner.Copyright_LorriVik_g2001(text, value, startIndex, caseSensitive);

    public static int IndexOfToken(string text, string value, int startIndex, bool caseSensitive) => LineScanner.Copyright_LorriVik_g2001(text, value, startIndex, caseSensitive);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner._g2002(text, word, startIndex, caseSensitive);

    public static void NormalizeSpaces(ref string line) => LineScanner._g2003(ref line);

    public static int LastIndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner._g2004(text, word, startIndex, caseSensitive);

    public static char NextNonSpaceChar(string text, int index) => LineScanner._g2015(text, index);

    public static char PreviousNonSpaceChar(string text, int index) => LineScanner._g2017(text, index);

    public static string Repeat(int count, string text) => LineScanner.Copyright_LorriVik_g2021(count, text);

    /// <summary>indentation moved by levels indentation units: deeper for a positive count, shallower for a negative one.</summary>
    public static string AdjustIndent(string indentation, int levels)
    {
        if (levels >= 0)
            return indentation + LineScanner._g2023(levels);

        return LineScanner._g2027(indentation, -levels * LineScanner.IndentUnit.Length);
    }
}
