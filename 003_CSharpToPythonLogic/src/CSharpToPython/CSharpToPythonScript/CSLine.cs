/// <summary>Code-aware scanning of C# lines; the work is done by <see cref="LineScanner"/>.</summary>
internal static class CSLine
{
    /// <summary>
    /// Each member passes its arguments unchanged and in order to a LineScanner method, so only the
    /// names differ.
    /// </summary>
    public static string GetLeadingSpace(string line) => LineScanner.Indentation(line);

    /// <summary>
    /// The string overload takes a case flag, and the char overload does not.
    /// </summary>
    public static bool IsStringAtIndex(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool IsStringAtIndex(string text, int index, char value, bool skipWhiteSpace) => LineScanner.OccursAt(text, index, value, skipWhiteSpace);

    public static bool EndsWithAtIndex(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.EndsAt(text, index, value, skipWhiteSpace, caseSensitive);

    /// <summary>
    /// Replace goes to ReplaceOutsideLiterals, and ReplaceWord goes to the same call that
    /// StringReplacer.ReplaceWholeWord makes.
    /// </summary>
    public static string Replace(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceOutsideLiterals(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    /// <summary>
    /// SplitTerms is SplitOutsideLiterals, which CSArguments.RemoveLeading calls with trimming on.
    /// </summary>
    public static List<string> SplitTerms(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    /// <summary>
    /// The IndexOf overloads and IndexOfWord each take a start index, and only the string forms
    /// take a case flag.
    /// </summary>
    public static int IndexOf(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOf(text, value, startIndex, caseSensitive);

    public static int IndexOf(string text, char value, int startIndex) => LineScanner.IndexOf(text, value, startIndex);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>
    /// These return a char and are the same scans that CSIdentifier.IsQualifiedName uses to look on
    /// either side of a name.
    /// </summary>
    public static char GetNextNonSpaceCharacter(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static char GetPreviousNonSpaceCharacter(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);
}
