/// <summary>Code-aware scanning of declarations and statements; the work is done by <see cref="LineScanner"/>.</summary>
internal static class CodeScanner
{
    /// <summary>
    /// Forwards the same arguments in the same order to LineScanner.OccursAt, where the match, the
    /// whitespace skipping and the case handling are decided.
    /// </summary>
    public static bool StartsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    /// <summary>
    /// The char form has no case flag and passes only the whitespace choice on.
    /// </summary>
    public static bool StartsWithAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.OccursAt(text, index, value, skipWhiteSpace);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    /// <summary>
    /// Splits with LineScanner.SplitOutsideLiterals, the same method
    /// SymbolReferences.CountArguments uses to count call arguments.
    /// </summary>
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static int IndexOfChar(string text, char value, int startIndex) => LineScanner.IndexOf(text, value, startIndex);

    /// <summary>
    /// Forwards to LineScanner.IndexOfWord, which SymbolReferences also uses to find each use of a
    /// name it replaces.
    /// </summary>
    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    public static char NextNonSpaceChar(string text, int index) => LineScanner.NextNonSpaceChar(text, index);
}
