namespace CSharpToPythonLogic;

/// <summary>Code-aware line scanning (the work is done by <see cref="_g1960"/>) and plain ordinal string operations.</summary>
internal static class StringHelper
{
    /// <summary>Leading white space of the line being converted.</summary>
    public static string CurrentLeadingSpace => _g1960._g1974;

    /// <summary>Leading white space of the line being converted.</summary>
    public static string Indent => _g1960._g1974;

    public static string GetLeadingSpace(string line) => _g1960.Copyright_LorriVik_g1971(line);

    public static string GetIndentation(string line) => _g1960.Copyright_LorriVik_g1971(line);

    public static string IndentationOf(string line) => _g1960.Copyright_LorriVik_g1971(line);

    public static List<string> SplitLines(string text) => _g1960._g1975(text);

    public static bool StartsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => _g1960.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool StartsWithAt(string text, int index, char value, bool skipWhiteSpace) => _g1960.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace);

    public static bool MatchesAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => _g1960.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool MatchesAt(string text, int index, char value, bool skipWhiteSpace) => _g1960.Copyright_LorriVik_g1976(text, index, value, skipWhiteSpace);

    public static bool EndsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => _g1960._g1977(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool MatchesEndingAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => _g1960._g1977(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool MatchesEndingAt(string text, int index, char value, bool skipWhiteSpace) => _g1960._g1977(text, index, value, skipWhiteSpace);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => _g1960._g1995(text, word, replacement, replaceAll, caseSensitive);

    public static string ReplaceWholeWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => _g1960._g1995(text, word, replacement, replaceAll, caseSensitive);

    public static string ReplaceAtDepth(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => _g1960._g1995(text, word, replacement, replaceAll, caseSensitive);

    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => _g1960.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => _g1960.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static List<string> GetTokens(string text, char separator, bool trimParts) => _g1960.Copyright_LorriVik_g1996(text, separator, trimParts);

    public static int IndexOfOutsideStrings(string text, string value, int startIndex, bool caseSensitive) => _g1960._g1999(text, value, startIndex, caseSensitive);

    public static int IndexOfOutsideStrings(string text, char value, int startIndex) => _g1960._g1999(text, value, startIndex);

    public static int IndexOfText(string text, string value, int startIndex, bool caseSensitive) => _g1960._g1999(text, value, startIndex, caseSensitive);

    public static int CharPosition(string text, char value, int startIndex) => _g1960._g1999(text, value, startIndex);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => _g1960._g2002(text, word, startIndex, caseSensitive);

    public static int IndexOfAtDepth(string text, string word, int startIndex, bool caseSensitive) => _g1960._g2002(text, word, startIndex, caseSensitive);

    public static void NormalizeSpaces(ref string line) => _g1960._g2003(ref line);

    public static int LastIndexOfBefore(string text, char value, int startIndex) => _g1960._g2004(text, value, startIndex);

    public static char FirstNonSpaceCharAt(string text, int index) => _g1960._g2015(text, index);

    public static char CharAt(string text, int index) => _g1960._g2015(text, index);

    public static char GetNextCharacter(string text, int index) => _g1960._g2015(text, index);

    public static char LastNonSpaceCharAt(string text, int index) => _g1960._g2017(text, index);

    public static char NonSpaceCharAtOrBefore(string text, int index) => _g1960._g2017(text, index);

    public static char GetPreviousCharacter(string text, int index) => _g1960._g2017(text, index);

    public static int CountOccurrences(string text, string value) => _g1960.CountOccurrences(text, value);

    public static string ReplaceAt(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool StartsWithOrdinal(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static int IndexOf(string text, string value, int startIndex) => StringExtensions.IndexOfOrdinal(text, value, startIndex);

    public static int IndexOfOrdinal(string text, string value, int startIndex) => StringExtensions.IndexOfOrdinal(text, value, startIndex);

    public static int LastIndexOf(string text, string value, int startIndex) => StringExtensions.LastIndexOfOrdinal(text, value, startIndex);

    public static int LastIndexOfOrdinal(string text, string value, int startIndex) => StringExtensions.LastIndexOfOrdinal(text, value, startIndex);
}
