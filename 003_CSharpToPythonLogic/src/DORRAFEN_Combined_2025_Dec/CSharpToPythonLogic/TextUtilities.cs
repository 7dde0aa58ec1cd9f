/// <summary>
/// These are thin forwards to the scanners, under the names the main pass uses.
/// </summary>
internal static class TextUtilities
{
    public static bool MatchesAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.EndsAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static string Repeat(int count, string text) => LineScanner.Repeat(count, text);

    /// <summary>The path with its first occurrence of sourceRoot replaced by outputRoot (the same file in the mirrored folder), as the project reading's StringTools does it.</summary>
    public static string GetMirroredPath(string path, string sourceRoot, string outputRoot, bool replaceAll, bool caseSensitive) => CSharpToPythonLogic.ConvertProject.StringTools.GetCaseInsensitiveReplacement(path, sourceRoot, outputRoot, replaceAll, caseSensitive);

    /// <summary>
    /// Index of word at or after startIndex as a whole word (where word begins or ends with a letter, digit or '_', no
    /// such character next to it); with codeOnly, outside string literals as LineScanner.IndexOfWord finds it. -1 if absent.
    /// </summary>
    public static int IndexOfWholeWord(string text, string word, int startIndex, bool codeOnly, bool caseSensitive)
    {
        if (codeOnly)
            return LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);
        // An empty word is never found; this also keeps word[0] below in range.
        if (word.Length == 0)
            return -1;

        StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        // The search resumes one past a match that failed the boundary test. For "ab" in "cab ab",
        // index 1 is rejected and 4 is returned.
        for (int index = text.IndexOf(word, startIndex, comparison); index > -1; index = text.IndexOf(word, index + 1, comparison))
        {
            int after = index + word.Length;
            // The boundary is only required on a side where word itself ends in a word character,
            // so "(x" matches right after a letter.
            bool boundaryBefore = !IsWordChar(word[0]) || index == 0 || !IsWordChar(text[index - 1]);
            bool boundaryAfter = !IsWordChar(word[^1]) || after == text.Length || !IsWordChar(text[after]);
            if (boundaryBefore && boundaryAfter)
                return index;
        }

        return -1;
    }

    private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

    /// <summary>True if text is not empty and every character of it is one of characters.</summary>
    public static bool ConsistsOnlyOf(string text, string characters)
    {
        // An empty text is false whatever characters holds.
        if (text.Length == 0)
            return false;

        foreach (char c in text)
        {
            if (characters.IndexOf(c) < 0)
                return false;
        }

        return true;
    }
}
