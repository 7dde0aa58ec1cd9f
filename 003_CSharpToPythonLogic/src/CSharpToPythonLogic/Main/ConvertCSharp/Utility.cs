/// <summary>Code-aware line scanning for the C# normalisation pass; the work is done by <see cref="LineScanner"/>.</summary>
internal static class Utility
{
    public static string LeadingWhitespace(string line) => LineScanner.Indentation(line);

    public static List<string> SplitLines(string text) => LineScanner.SplitLines(text);

    public static bool StartsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool StartsWithAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.OccursAt(text, index, value, skipWhiteSpace);

    public static bool EndsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.EndsAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool EndsWithAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.EndsAt(text, index, value, skipWhiteSpace);

    /// <summary>
    /// Both literal skips forward to the same ClosingDelimiterIndex, so any difference between
    /// string and char literals is left to that method; callers pass the same index either way.
    /// </summary>
    public static int SkipStringLiteral(string text, int index) => LineScanner.ClosingDelimiterIndex(text, index);

    /// <summary>
    /// Same target as SkipStringLiteral, with identical arguments.
    /// </summary>
    public static int SkipCharLiteral(string text, int index) => LineScanner.ClosingDelimiterIndex(text, index);

    /// <summary>
    /// Works backward from closeIndex to the start of the literal, the reverse of the two skips
    /// above.
    /// </summary>
    public static int StringLiteralStartIndex(string text, int closeIndex) => LineScanner.LiteralStartIndex(text, closeIndex);

    public static bool IsInsideLiteral(string text, int index) => LineScanner.IsInsideLiteral(text, index);

    /// <summary>
    /// ReplaceOutsideStrings and ReplaceAllOutsideStrings make the same call. The replaceAll
    /// argument, not the method name, decides whether every match or just one is replaced.
    /// </summary>
    public static string ReplaceOutsideStrings(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceOutsideLiterals(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceAllOutsideStrings(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceOutsideLiterals(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    /// <summary>
    /// The name says brackets, but the call goes to SplitOutsideLiterals. Which separators are
    /// skipped is whatever that method does.
    /// </summary>
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static int IndexOfOutsideStrings(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOf(text, value, startIndex, caseSensitive);

    public static int IndexOfOutsideStrings(string text, char value, int startIndex) => LineScanner.IndexOf(text, value, startIndex);

    /// <summary>
    /// IndexOfCode and IndexOfToken both forward to LineScanner.IndexOfToken with the same
    /// arguments, so their results are always equal.
    /// </summary>
    public static int IndexOfCode(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOfToken(text, value, startIndex, caseSensitive);

    public static int IndexOfToken(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOfToken(text, value, startIndex, caseSensitive);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>
    /// The result goes back through ref, so the caller's line variable is changed in place.
    /// </summary>
    public static void NormalizeSpaces(ref string line) => LineScanner.CollapseWhiteSpace(ref line);

    public static int LastIndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.LastIndexOfWord(text, word, startIndex, caseSensitive);

    public static char NextNonSpaceChar(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static char PreviousNonSpaceChar(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    public static string Repeat(int count, string text) => LineScanner.Repeat(count, text);

    /// <summary>indentation moved by levels indentation units: deeper for a positive count, shallower for a negative one.</summary>
    public static string AdjustIndent(string indentation, int levels)
    {
        // Zero and positive counts share this branch. A count of 1 appends IndentationForLevel(1)
        // to the existing indentation, and the original text stays as the prefix.
        if (levels >= 0)
            return indentation + LineScanner.IndentationForLevel(levels);

        // For a negative count, the number of levels is turned into a character count. For
        // example, levels -2 asks Outdent to remove twice IndentUnit.Length characters. What
        // happens when the indentation is shorter than that is up to Outdent.
        return LineScanner.Outdent(indentation, -levels * LineScanner.IndentUnit.Length);
    }
}
