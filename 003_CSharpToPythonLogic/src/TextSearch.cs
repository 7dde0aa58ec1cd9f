namespace CSharpToPythonLogic;

/// <summary>
/// Word and phrase searches in a line of C# code, as the header converter and the symbol tables use them. The searches
/// skip string and character literals (see <see cref="LineScanner"/>).
/// </summary>
internal static class TextSearch
{
    /// <summary>Index of the first whole word, outside literals; -1 if absent.</summary>
    public static int IndexOfWord(string text, string word) => LineScanner.IndexOfWord(text, word, 0, true);

    /// <summary>Index of the last whole word that starts before index, outside literals; -1 if absent.</summary>
    public static int LastIndexOfWordBefore(string text, string word, int index)
        => index <= 0 ? -1 : LineScanner.LastIndexOfWord(text, word, index - 1, true);

    /// <summary>True when the text (trimmed) is exactly the word.</summary>
    public static bool IsWord(string text, string word) => string.Equals(text?.Trim(), word, StringComparison.Ordinal);

    /// <summary>
    /// This is an ordinal prefix test, not a culture-sensitive one.
    /// </summary>
    public static bool StartsWithText(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static string RemoveSpaces(string text) => StringExtensions.RemoveSpaces(text);

    /// <summary>
    /// Index of the first occurrence of the phrase (words separated by white space, "implicit operator") as whole words
    /// outside literals, with any white space between its words; -1 if absent.
    /// </summary>
    public static int IndexOfPhrase(string text, string phrase)
    {
        // The phrase is split on single spaces. An empty phrase, or one made only of spaces, gives
        // -1.
        string[] words = phrase.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return -1;

        int index = -1;
        // Each pass resumes one character after the previous match of the first word, so every
        // occurrence is tried until the rest of the phrase follows.
        while ((index = LineScanner.IndexOfWord(text, words[0], index + 1, true)) > -1)
        {
            int position = index + words[0].Length;
            bool matches = true;
            for (int i = 1; i < words.Length && matches; i++)
            {
                int next = position;
                while (next < text.Length && char.IsWhiteSpace(text[next]))
                    next++;
                // next > position requires white space between the words, so "implicitoperator"
                // never matches "implicit operator". The next word must also start exactly at
                // next.
                matches = next > position && LineScanner.IndexOfWord(text, words[i], next, true) == next;
                position = next + words[i].Length;
            }
            if (matches)
                return index;
        }
        return -1;
    }

    /// <summary>
    /// Index where the pattern starts in the text when the white space of both is ignored ("this[" finds "this ["),
    /// outside literals, not in the middle of an identifier; -1 if absent.
    /// </summary>
    public static int IndexOfIgnoringSpaces(string text, string pattern)
    {
        string compact = RemoveSpaces(pattern);
        if (compact.Length == 0)
            return -1;

        for (int start = 0; start < text.Length; start++)
        {
            // The first pattern character must match exactly and lie outside a literal; white
            // space before it is not skipped.
            if (text[start] != compact[0] || LineScanner.IsInsideLiteral(text, start))
                continue;
            // A pattern that starts with an identifier character must not start inside an
            // identifier: "this[" is not found in "getthis[".
            if (IsIdentifierChar(compact[0]) && start > 0 && IsIdentifierChar(text[start - 1]))
                continue;

            int i = start;
            int j = 0;
            while (i < text.Length && j < compact.Length)
            {
                // Any white space in the text is skipped, even inside a word: "th is [" still
                // matches "this[".
                if (char.IsWhiteSpace(text[i]))
                {
                    i++;
                    continue;
                }
                if (text[i] != compact[j])
                    break;
                i++;
                j++;
            }
            // The pattern counts as found only when every character of the compacted pattern was
            // matched.
            if (j == compact.Length)
                return start;
        }
        return -1;
    }

    /// <summary>
    /// True when the two names can name the same type: their names without type arguments are the same, written
    /// qualified or not ("Outer.Box" and "Box&lt;int&gt;").
    /// </summary>
    public static bool TypeNameMatches(string typeName, string otherTypeName)
        => TypeNameParser.IsSameType(ExpressionHelpers.RemoveTypeArguments(typeName), ExpressionHelpers.RemoveTypeArguments(otherTypeName));

    private static bool IsIdentifierChar(char c) => char.IsLetterOrDigit(c) || c == '_';
}
