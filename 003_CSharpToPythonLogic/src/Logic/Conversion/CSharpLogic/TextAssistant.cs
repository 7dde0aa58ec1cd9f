/// <summary>Code-aware word and identifier scanning for declarations and member references; the work is done by <see cref="LineScanner"/>.</summary>
internal static class TextAssistant
{
    /// <summary>
    /// Forwards to LineScanner.OccursAt, passing skipWhiteSpace and caseSensitive through
    /// unchanged.
    /// </summary>
    public static bool IsWordAt(string text, int index, string word, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, word, skipWhiteSpace, caseSensitive);

    /// <summary>
    /// ReplaceKeyword and ReplaceIdentifier both call LineScanner.ReplaceWord with the same
    /// arguments, so they behave the same; only the caller's wording differs.
    /// </summary>
    public static string ReplaceKeyword(string text, string keyword, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, keyword, replacement, replaceAll, caseSensitive);

    public static string ReplaceIdentifier(string text, string identifier, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, identifier, replacement, replaceAll, caseSensitive);

    /// <summary>
    /// The separator is passed on to LineScanner.SplitOutsideLiterals; trimParts decides whether
    /// each part is trimmed.
    /// </summary>
    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    /// <summary>
    /// IndexOfIdentifier and IndexOfWholeWord both map to LineScanner.IndexOfWord and give the same
    /// index for the same input.
    /// </summary>
    public static int IndexOfIdentifier(string text, string identifier, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, identifier, startIndex, caseSensitive);

    public static int IndexOfWholeWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    public static void NormalizeWhitespace(ref string line) => LineScanner.CollapseWhiteSpace(ref line);
}
