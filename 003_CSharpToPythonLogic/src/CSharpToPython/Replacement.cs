/// <summary>Code-aware scanning and replacement in converted lines; the work is done by <see cref="LineScanner"/>.</summary>
internal static class Replacement
{
    public static string LeadingWhitespace(string line) => LineScanner.Indentation(line);

    /// <summary>
    /// The string overload takes a case flag, but the char overload below has none; both return
    /// what LineScanner.OccursAt gives.
    /// </summary>
    public static bool StartsGroup(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool StartsGroup(string text, int index, char value, bool skipWhiteSpace) => LineScanner.OccursAt(text, index, value, skipWhiteSpace);

    public static bool EndsGroup(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.EndsAt(text, index, value, skipWhiteSpace, caseSensitive);

    /// <summary>
    /// Differs from ReplaceAllWords only in the LineScanner method it calls (ReplaceOutsideLiterals
    /// here, ReplaceWord there); replaceAll and caseSensitive pass through unchanged.
    /// </summary>
    public static string ReplaceAllGroups(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceOutsideLiterals(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceAllWords(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    /// <summary>
    /// Returns the list that LineScanner.SplitOutsideLiterals builds, with trimParts passed through
    /// as given.
    /// </summary>
    public static List<string> SplitGroups(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static int IndexOf(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOf(text, value, startIndex, caseSensitive);

    public static int IndexOf(string text, char value, int startIndex) => LineScanner.IndexOf(text, value, startIndex);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>
    /// The line is passed by ref, so the caller's variable holds whatever
    /// LineScanner.CollapseWhiteSpace leaves in it.
    /// </summary>
    public static void RemoveExtraSpaces(ref string line) => LineScanner.CollapseWhiteSpace(ref line);

    /// <summary>
    /// Both LastIndexOf overloads call LineScanner.LastIndexOfWord, while the IndexOf overloads
    /// above call LineScanner.IndexOf.
    /// </summary>
    public static int LastIndexOf(string text, string value, int startIndex, bool caseSensitive) => LineScanner.LastIndexOfWord(text, value, startIndex, caseSensitive);

    public static int LastIndexOf(string text, char value, int startIndex) => LineScanner.LastIndexOfWord(text, value, startIndex);

    /// <summary>
    /// GetAtIndex calls NextNonSpaceChar and GetNonSpaceAtIndex calls PreviousNonSpaceChar; the
    /// names here do not say which way each scans, so check the called name before using either.
    /// </summary>
    public static char GetAtIndex(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static char GetNonSpaceAtIndex(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    /// <summary>
    /// Takes a level count rather than a line, unlike LeadingWhitespace, which reads the
    /// indentation of an existing line.
    /// </summary>
    public static string Indentation(int level) => LineScanner.IndentationForLevel(level);
}
