/// <summary>
/// The source language of the conversion (from <see cref="ProductFileType"/>) and, through <see cref="Current"/>, the
/// string literal syntax of that language: regular, verbatim (@""), interpolated ($"" with {holes}) and raw ("""""") strings.
/// </summary>
internal sealed class Languages
{
    public static Languages Current { get; } = new Languages();

    public static bool IsSourceCSharp => ProductFileType.SourceIsCSharp;
    public static bool IsSourceVB => ProductFileType.SourceIsVB;
    public static bool IsSourceJava => ProductFileType.SourceIsJava;

    private Languages()
    {
    }

    /// <summary>
    /// Finds pattern inside the text of a string literal of code (not in a comment, and not in the code of an
    /// interpolation hole). firstIndex and lastIndex are the first and the last character of the match.
    /// </summary>
    public bool TryFindInString(string code, string pattern, out int firstIndex, out int lastIndex)
        => TryFind(code, pattern, level => level == 1, out firstIndex, out lastIndex);

    /// <summary>
    /// Finds pattern inside a string literal that stands in an interpolation hole of another string ($"{Get("pattern")}").
    /// index and secondIndex are the first and the last character of the match.
    /// </summary>
    public bool TryFindInNestedString(string code, string pattern, out int index, out int secondIndex)
        => TryFind(code, pattern, level => level > 1, out index, out secondIndex);

    /// <summary>
    /// Gets the match in three steps: a quick ordinal search rejects code without the pattern,
    /// StringLevels labels every character once, and then each occurrence is tested in order, so
    /// the first one that qualifies wins. For example, in s = "ab"; the pattern ab is found at 5
    /// with levels 1 and 1, which gives firstIndex 5 and lastIndex 6.
    /// </summary>
    private static bool TryFind(string code, string pattern, Func<int, bool> levelMatches, out int firstIndex, out int lastIndex)
    {
        firstIndex = -1;
        lastIndex = -1;

        if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(pattern) || code.IndexOf(pattern, StringComparison.Ordinal) == -1)
            return false;

        int[] levels = StringLevels(code);
        int index = -1;

        // Starting the next search at index + 1 lets occurrences overlap, so a later one can still
        // qualify after an earlier one fails.
        while ((index = code.IndexOf(pattern, index + 1, StringComparison.Ordinal)) > -1)
        {
            int level = levels[index];
            bool matches = levelMatches(level);

            // Every character must share the level of the first one, so a match that runs over a
            // closing quote or into a hole (level 0) is rejected.
            for (int i = index + 1; matches && i < index + pattern.Length; i++)
                matches = levels[i] == level;

            if (matches)
            {
                firstIndex = index;
                lastIndex = index + pattern.Length - 1;
                return true;
            }
        }

        return false;
    }

    /// <summary>For each character of code: 0 for code, comments and quotes, otherwise the nesting level of the string literal whose text it is.</summary>
    private static int[] StringLevels(string code)
    {
        // New int arrays hold 0, so code, comments and delimiters stay 0; only ScanString writes
        // levels.
        int[] levels = new int[code.Length];
        int index = 0;
        ScanCode(code, ref index, 0, false, levels);
        return levels;
    }

    /// <summary>
    /// Scans code until the end, or, inside a hole, until the '}' that closes it. braceDepth counts
    /// the braces that the hole's own code opens, so a lambda body inside a hole does not end the
    /// hole early.
    /// </summary>
    private static void ScanCode(string code, ref int i, int level, bool inHole, int[] levels)
    {
        int braceDepth = 0;

        while (i < code.Length)
        {
            char c = code[i];
            char next = i + 1 < code.Length ? code[i + 1] : '\0';

            if (inHole)
            {
                if (c == '{')
                    braceDepth++;
                else if (c == '}')
                {
                    // Returns with i on the closing '}'; ScanString then steps past it.
                    if (braceDepth == 0)
                        return;
                    braceDepth--;
                }
            }

            // In VB an apostrophe starts a comment. The line comment is skipped up to its '\n',
            // which is scanned next.
            if ((c == '/' && next == '/') || (c == '\'' && IsSourceVB))
            {
                int end = code.IndexOf('\n', i);
                i = end == -1 ? code.Length : end;
            }
            else if (c == '/' && next == '*')
            {
                // An unclosed block comment consumes the rest of the code.
                int end = code.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end == -1 ? code.Length : end + 2;
            }
            else if (c == '\'' && !IsSourceVB)
            {
                // Skips a character literal, so a quote inside '"' does not open a string. A
                // backslash skips the escaped character, and a newline ends the literal.
                i++;
                while (i < code.Length && code[i] != '\'' && code[i] != '\n')
                    i += code[i] == '\\' ? 2 : 1;
                i++;
            }
            else if (IsStringStart(code, i, out int prefixLength, out bool verbatim, out bool interpolated, out int rawQuotes))
            {
                // The $ or @ prefix and the opening quotes stay at level 0.
                i += prefixLength;
                // Strings found in a hole get the hole's level + 1, which is how
                // TryFindInNestedString sees level 2 and above.
                ScanString(code, ref i, level + 1, verbatim, interpolated, rawQuotes, levels);
            }
            else
            {
                i++;
            }
        }
    }

    private static void ScanString(string code, ref int i, int level, bool verbatim, bool interpolated, int rawQuotes, int[] levels)
    {
        while (i < code.Length)
        {
            char c = code[i];
            char next = i + 1 < code.Length ? code[i + 1] : '\0';

            if (rawQuotes > 0)
            {
                // A raw string ends only at a run of exactly rawQuotes quotes. Newlines,
                // backslashes and braces inside it are all text.
                if (string.CompareOrdinal(code, i, new string('"', rawQuotes), 0, rawQuotes) == 0)
                {
                    i += rawQuotes;
                    return;
                }
            }
            else if (c == '"')
            {
                // A doubled quote in a verbatim or VB string is an escaped quote, so both
                // characters count as text.
                if ((verbatim || IsSourceVB) && next == '"')
                {
                    levels[i] = level;
                    levels[i + 1] = level;
                    i += 2;
                    continue;
                }

                i++;
                return;
            }
            else if (c == '\\' && !verbatim && !IsSourceVB)
            {
                levels[i] = level;
                if (i + 1 < code.Length)
                    levels[i + 1] = level;
                i += 2;
                continue;
            }
            else if (c == '\n' && !verbatim)
            {
                return;
            }

            if (interpolated && (c == '{' || c == '}'))
            {
                // {{ and }} are literal braces. A lone '}' falls through and is text.
                if (next == c)
                {
                    levels[i] = level;
                    levels[i + 1] = level;
                    i += 2;
                    continue;
                }

                if (c == '{')
                {
                    // The hole's code is scanned in place and its characters stay 0; the closing
                    // '}' is stepped over after the scan returns.
                    i++;
                    ScanCode(code, ref i, level, true, levels);
                    if (i < code.Length)
                        i++;
                    continue;
                }
            }

            levels[i] = level;
            i++;
        }
    }

    private static bool IsStringStart(string code, int i, out int prefixLength, out bool verbatim, out bool interpolated, out int rawQuotes)
    {
        prefixLength = 0;
        verbatim = false;
        interpolated = false;
        rawQuotes = 0;

        int position = i;
        // Reads at most three $ or @ characters as the prefix.
        while (position < code.Length && (code[position] == '$' || code[position] == '@') && position - i < 3)
        {
            if (code[position] == '$')
                interpolated = true;
            else
                verbatim = true;
            position++;
        }

        if (position >= code.Length || code[position] != '"')
            return false;

        // A prefix right after a letter, digit or '_' is not taken as a string start. ScanCode
        // then moves on one character, and the quote can still open a plain string at its own
        // position.
        if (position > i && i > 0 && (char.IsLetterOrDigit(code[i - 1]) || code[i - 1] == '_'))
            return false;

        int quotes = 0;
        while (position + quotes < code.Length && code[position + quotes] == '"')
            quotes++;

        // Three or more quotes without @ make a raw string, and interpolated is cleared, so raw
        // strings get no holes. For $"""a{b}""", quotes is 3 and prefixLength is 4.
        if (quotes >= 3 && !verbatim)
        {
            rawQuotes = quotes;
            interpolated = false;
            prefixLength = position - i + quotes;
        }
        else
        {
            prefixLength = position - i + 1;
        }

        return true;
    }
}
