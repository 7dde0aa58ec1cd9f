using System.Text;

/// <summary>
/// Code-aware scanning of single source lines: searches, replacements, splits and character look-ups that skip
/// string and character literals ("...", @"...", $"..." with its holes, $@"...", raw """...""", '.').
/// A literal's opening delimiter counts as code, so a search for "\"" or "$\"" finds where literals begin.
/// Whole words use identifier boundaries; a word searched as an identifier must also not follow a '.'
/// (so "List" does not match the end of "System.Collections.Generic.List").
/// </summary>
internal static class LineScanner
{
    /// <summary>One level of indentation in generated code.</summary>
    internal const string IndentUnit = "    ";

    /// <summary>
    /// These characters form a compound operator when followed by '='.
    /// </summary>
    private const string OperatorChars = "=<>!?&|+-*/%^:";

    /// <summary>Leading white space of a line.</summary>
    public static string Indentation(string line)
    {
        if (string.IsNullOrEmpty(line))
            return "";

        int length = 0;
        while (length < line.Length && char.IsWhiteSpace(line[length]))
            length++;

        return line.Substring(0, length);
    }

    /// <summary>Leading white space of the line being converted, for statements inserted before or after it.</summary>
    public static string CurrentIndentation = "";

    /// <summary>Splits text into lines at "\r\n", "\n" or "\r".</summary>
    public static List<string> SplitLines(string text)
    {
        // "\r\n" is listed first, so a CRLF pair is one break and not two. Empty parts are kept,
        // so "" gives one empty line.
        return new List<string>(text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None));
    }

    /// <summary>True if value occurs at index (after any white space there when skipWhiteSpace).</summary>
    public static bool OccursAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive)
    {
        if (index < 0)
            return false;

        if (skipWhiteSpace)
        {
            while (index < text.Length && char.IsWhiteSpace(text[index]))
                index++;
        }

        return MatchesAt(text, index, value, caseSensitive);
    }

    /// <summary>True if the character at index (after any white space there when skipWhiteSpace) is value.</summary>
    public static bool OccursAt(string text, int index, char value, bool skipWhiteSpace)
    {
        if (index < 0)
            return false;

        if (skipWhiteSpace)
        {
            while (index < text.Length && char.IsWhiteSpace(text[index]))
                index++;
        }

        return index < text.Length && text[index] == value;
    }

    /// <summary>True if value ends at index (before any white space there, going backwards, when skipWhiteSpace).</summary>
    public static bool EndsAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive)
    {
        // An index past the end starts at the last character.
        if (index >= text.Length)
            index = text.Length - 1;

        if (skipWhiteSpace)
        {
            while (index >= 0 && char.IsWhiteSpace(text[index]))
                index--;
        }

        // This places value's last character at index. Example: "foo bar " at 7 skips the space to
        // 6, so "bar" starts at 4.
        int start = index - value.Length + 1;
        return start >= 0 && MatchesAt(text, start, value, caseSensitive);
    }

    /// <summary>True if the character at index (before any white space there, going backwards, when skipWhiteSpace) is value.</summary>
    public static bool EndsAt(string text, int index, char value, bool skipWhiteSpace)
    {
        if (index >= text.Length)
            index = text.Length - 1;

        if (skipWhiteSpace)
        {
            while (index >= 0 && char.IsWhiteSpace(text[index]))
                index--;
        }

        return index >= 0 && text[index] == value;
    }

    /// <summary>
    /// Index of the closing delimiter of the string or character literal that starts at index (its prefix or its
    /// opening quote); -1 if no literal starts there or it is not closed on this line.
    /// </summary>
    public static int ClosingDelimiterIndex(string text, int index)
    {
        if (index < 0 || index >= text.Length)
            return -1;

        // LiteralEnd expects a literal to start at index, so that is checked first.
        if (LiteralOpeningLength(text, index) == 0)
            return -1;

        return LiteralEnd(text, index);
    }

    /// <summary>
    /// Replaces find outside literals (the first occurrence, or all when replaceAll). Where find begins or ends
    /// with an identifier character, the match must not continue an identifier on that side.
    /// </summary>
    public static string ReplaceOutsideLiterals(string text, string find, string replacement, bool replaceAll, bool caseSensitive)
    {
        return Replace(text, find, replacement, replaceAll, caseSensitive, false);
    }

    /// <summary>
    /// Replaces find as a whole word outside literals (the first occurrence, or all when replaceAll); a match that
    /// follows a '.' is a member of something else and is left alone.
    /// </summary>
    public static string ReplaceWord(string text, string find, string replacement, bool replaceAll, bool caseSensitive)
    {
        return Replace(text, find, replacement, replaceAll, caseSensitive, true);
    }

    /// <summary>
    /// Splits text at each separator that is outside literals and not nested in (), [], {} or a generic
    /// argument list &lt;...&gt;.
    /// </summary>
    public static List<string> SplitOutsideLiterals(string text, char separator, bool trimParts)
    {
        List<string> parts = new List<string>();
        int partStart = 0;
        foreach (int index in TopLevelIndices(text, separator))
        {
            parts.Add(text.Substring(partStart, index - partStart));
            partStart = index + 1;
        }
        // There is always at least one part: empty text gives [""]. Example: "a, (b, c)" split at
        // ',' gives "a" and " (b, c)".
        parts.Add(text.Substring(partStart));

        if (trimParts)
        {
            for (int i = 0; i < parts.Count; i++)
                parts[i] = parts[i].Trim();
        }

        return parts;
    }

    /// <summary>Index of value at or after startIndex, outside literals; -1 if absent.</summary>
    public static int IndexOf(string text, string value, int startIndex, bool caseSensitive)
    {
        if (value.Length == 0)
            return -1;

        return FirstCodeIndex(text, startIndex, false, i => MatchesAt(text, i, value, caseSensitive));
    }

    /// <summary>Index of value at or after startIndex, outside literals; -1 if absent.</summary>
    public static int IndexOf(string text, char value, int startIndex)
    {
        return FirstCodeIndex(text, startIndex, false, i => text[i] == value);
    }

    /// <summary>
    /// Index of the token value at or after startIndex, outside literals and comments; -1 if absent. The match
    /// must be a whole token: no identifier continues it, and an operator is not part of a longer one
    /// ("??" does not match "??=", "=" does not match "==" or "=>", ":" does not match "::").
    /// </summary>
    public static int IndexOfToken(string text, string value, int startIndex, bool caseSensitive)
    {
        if (value.Length == 0)
            return -1;

        return FirstCodeIndex(text, startIndex, true, i => MatchesAt(text, i, value, caseSensitive) && IsWholeToken(text, i, value));
    }

    /// <summary>Index of word at or after startIndex as a whole word outside literals (not after a '.'); -1 if absent.</summary>
    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive)
    {
        if (word.Length == 0)
            return -1;

        return FirstCodeIndex(text, startIndex, false, i => MatchesAt(text, i, word, caseSensitive) && HasWordBoundaries(text, i, word, true));
    }

    /// <summary>Collapses each run of white space outside literals to one space, keeping the indentation, and trims the end.</summary>
    public static void CollapseWhiteSpace(ref string line)
    {
        string indentation = Indentation(line);
        bool[] code = CodeMask(line, false);
        StringBuilder result = new StringBuilder(line.Length);
        result.Append(indentation);

        int i = indentation.Length;
        while (i < line.Length)
        {
            // Only white space in code is collapsed, so spacing inside literals is kept.
            if (code[i] && char.IsWhiteSpace(line[i]))
            {
                while (i < line.Length && code[i] && char.IsWhiteSpace(line[i]))
                    i++;
                result.Append(' ');
                continue;
            }

            result.Append(line[i]);
            i++;
        }

        line = result.ToString().TrimEnd();
    }

    /// <summary>
    /// Index of the last whole word (as in IndexOfWord) starting at or before startIndex, outside literals; a negative
    /// startIndex searches from the end. -1 if absent.
    /// </summary>
    public static int LastIndexOfWord(string text, string word, int startIndex, bool caseSensitive)
    {
        if (word.Length == 0)
            return -1;

        return LastCodeIndex(text, startIndex, i => MatchesAt(text, i, word, caseSensitive) && HasWordBoundaries(text, i, word, true));
    }

    /// <summary>Index of the last value at or before startIndex, outside literals; a negative startIndex searches from the end. -1 if absent.</summary>
    public static int LastIndexOfWord(string text, char value, int startIndex)
    {
        return LastCodeIndex(text, startIndex, i => text[i] == value);
    }

    /// <summary>The first non-white-space character at or after index; '\0' if there is none.</summary>
    public static char NextNonSpaceChar(string text, int index)
    {
        for (int i = Math.Max(index, 0); i < text.Length; i++)
        {
            if (!char.IsWhiteSpace(text[i]))
                return text[i];
        }

        return '\0';
    }

    /// <summary>The last non-white-space character at or before index; '\0' if there is none.</summary>
    public static char PreviousNonSpaceChar(string text, int index)
    {
        for (int i = Math.Min(index, text.Length - 1); i >= 0; i--)
        {
            if (!char.IsWhiteSpace(text[i]))
                return text[i];
        }

        return '\0';
    }

    /// <summary>text repeated count times.</summary>
    public static string Repeat(int count, string text)
    {
        if (count <= 0 || text.Length == 0)
            return "";

        // Insert with a count adds count copies: Repeat(2, "ab") is "abab".
        return new StringBuilder(text.Length * count).Insert(0, text, count).ToString();
    }

    /// <summary>Indentation for the given nesting level (none for a level below 1).</summary>
    public static string IndentationForLevel(int level)
    {
        return Repeat(level, IndentUnit);
    }

    /// <summary>indentation shortened by count characters (outdented), never below none.</summary>
    public static string Outdent(string indentation, int count)
    {
        if (count <= 0)
            return indentation;
        // Example: Outdent("        ", 4) leaves four spaces, and a count of 10 leaves none.
        if (count >= indentation.Length)
            return "";

        return indentation.Substring(0, indentation.Length - count);
    }

    /// <summary>True if index lies inside a literal (after its opening delimiter, up to and including its closing one).</summary>
    internal static bool IsInsideLiteral(string text, int index)
    {
        if (index < 0 || index >= text.Length)
            return false;

        // The whole mask is built on each call. A literal's prefix and opening quotes count as
        // code here.
        return !CodeMask(text, false)[index];
    }

    /// <summary>True if a string or character literal starts at index (its prefix or its opening quote).</summary>
    internal static bool IsLiteralStart(string text, int index)
    {
        return index > -1 && index < text.Length && LiteralOpeningLength(text, index) > 0;
    }

    /// <summary>
    /// For each character of text, whether it belongs to a string or char literal, prefix and quotes included; the code
    /// in an interpolation hole, with its braces, does not. An unclosed literal runs to the end.
    /// </summary>
    internal static bool[] LiteralMask(string text)
    {
        bool[] literal = new bool[text.Length];
        MarkLiterals(text, 0, text.Length, literal);
        return literal;
    }

    /// <summary>Start (prefix included) of the literal whose closing delimiter is at closeIndex; -1 if none closes there.</summary>
    internal static int LiteralStartIndex(string text, int closeIndex)
    {
        int i = 0;
        // Literals are walked in order. A literal ending after closeIndex moves i beyond it and
        // ends the loop. An unclosed literal runs to the end, so nothing can close later.
        while (i < text.Length && i <= closeIndex)
        {
            if (LiteralOpeningLength(text, i) > 0)
            {
                int end = LiteralEnd(text, i);
                if (end == closeIndex)
                    return i;
                if (end < 0)
                    return -1;
                i = end + 1;
            }
            else
                i++;
        }

        return -1;
    }

    /// <summary>Number of non-overlapping occurrences of value outside literals.</summary>
    internal static int CountOccurrences(string text, string value)
    {
        if (value.Length == 0)
            return 0;

        bool[] code = CodeMask(text, false);
        int count = 0;
        int i = 0;
        while (i <= text.Length - value.Length)
        {
            // The count is always case-sensitive. A match skips its length, so "aa" counts twice
            // in "aaaa".
            if (code[i] && MatchesAt(text, i, value, true))
            {
                count++;
                i += value.Length;
            }
            else
                i++;
        }

        return count;
    }

    /// <summary>Number of occurrences of value outside literals and not nested in brackets.</summary>
    internal static int CountOutsideBrackets(string text, char value)
    {
        int count = 0;
        foreach (int index in TopLevelIndices(text, value))
            count++;

        return count;
    }

    private static string Replace(string text, string find, string replacement, bool replaceAll, bool caseSensitive, bool wholeWord)
    {
        if (string.IsNullOrEmpty(text) || find.Length == 0)
            return text;

        bool[] code = CodeMask(text, false);
        // The builder is made only on the first match, so text with no match is returned as the
        // same instance.
        StringBuilder? result = null;
        int copied = 0;
        int i = 0;
        while (i <= text.Length - find.Length)
        {
            // Only the first character of a match must be code.
            if (code[i] && MatchesAt(text, i, find, caseSensitive) && HasWordBoundaries(text, i, find, wholeWord))
            {
                result ??= new StringBuilder(text.Length + replacement.Length);
                result.Append(text, copied, i - copied).Append(replacement);
                // Scanning resumes after the match, so a replacement containing find is never
                // matched again.
                i += find.Length;
                copied = i;
                if (!replaceAll)
                    break;
            }
            else
                i++;
        }

        if (result == null)
            return text;

        return result.Append(text, copied, text.Length - copied).ToString();
    }

    private static bool MatchesAt(string text, int index, string value, bool caseSensitive)
    {
        if (index < 0 || index + value.Length > text.Length)
            return false;

        // The comparison is ordinal, so culture never affects a match.
        return string.Compare(text, index, value, 0, value.Length, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) == 0;
    }

    private static bool IsIdentifierChar(char c) => char.IsLetterOrDigit(c) || c == '_';

    /// <summary>
    /// Where value begins or ends with an identifier character, the neighbouring character on that side must not be
    /// one; with notAfterDot, a value beginning with an identifier character must not follow a '.' either.
    /// </summary>
    private static bool HasWordBoundaries(string text, int index, string value, bool notAfterDot)
    {
        // Boundaries are checked only on a side where value has an identifier character. "x" does
        // not match in "max", while "+" matches beside anything.
        if (IsIdentifierChar(value[0]) && index > 0)
        {
            char before = text[index - 1];
            if (IsIdentifierChar(before) || (notAfterDot && before == '.'))
                return false;
        }

        int after = index + value.Length;
        if (IsIdentifierChar(value[^1]) && after < text.Length && IsIdentifierChar(text[after]))
            return false;

        return true;
    }

    private static bool IsWholeToken(string text, int index, string token)
    {
        if (!HasWordBoundaries(text, index, token, false))
            return false;

        char before = index > 0 ? text[index - 1] : '\0';
        int afterIndex = index + token.Length;
        char after = afterIndex < text.Length ? text[afterIndex] : '\0';
        char first = token[0];
        char last = token[^1];

        if (OperatorChars.IndexOf(last) > -1 && after == '=')
            return false;
        // Rejects an '=' that is the second character of "==", "!=", "<=" and the like.
        if (first == '=' && before != '\0' && OperatorChars.IndexOf(before) > -1)
            return false;
        if (token == "=" && after == '>')
            return false;
        // A single '&', '|', '+', '-' or '<' beside a copy of itself is part of "&&", "||", "++",
        // "--" or "<<".
        if (token.Length == 1 && "&|+-<".IndexOf(first) > -1 && (before == first || after == first))
            return false;
        if (first == '?' && before == '?')
            return false;
        // A token ending in '?' and followed by '?', '.' or '[' is part of "??", "?." or "?[".
        if (last == '?' && (after == '?' || after == '.' || after == '['))
            return false;
        // Either side of "::" rejects a ':' token.
        if ((first == ':' && before == ':') || (last == ':' && after == ':'))
            return false;

        return true;
    }

    private static int FirstCodeIndex(string text, int startIndex, bool skipComments, Func<int, bool> matches)
    {
        // A start past the end gives -1, and a negative start is read as 0.
        if (string.IsNullOrEmpty(text) || startIndex >= text.Length)
            return -1;

        bool[] code = CodeMask(text, skipComments);
        for (int i = Math.Max(startIndex, 0); i < text.Length; i++)
        {
            if (code[i] && matches(i))
                return i;
        }

        return -1;
    }

    private static int LastCodeIndex(string text, int startIndex, Func<int, bool> matches)
    {
        if (string.IsNullOrEmpty(text))
            return -1;

        // A negative or too-large start searches from the last character.
        if (startIndex < 0 || startIndex >= text.Length)
            startIndex = text.Length - 1;

        bool[] code = CodeMask(text, false);
        for (int i = startIndex; i >= 0; i--)
        {
            if (code[i] && matches(i))
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Marks the positions that are code: everything outside literals (and outside comments when skipComments),
    /// with each literal's prefix and opening quotes counted as code. An unclosed literal runs to the end.
    /// </summary>
    private static bool[] CodeMask(string text, bool skipComments)
    {
        bool[] code = new bool[text.Length];
        int i = 0;
        while (i < text.Length)
        {
            if (skipComments && text[i] == '/' && i + 1 < text.Length)
            {
                if (text[i + 1] == '/')
                    break;

                if (text[i + 1] == '*')
                {
                    int close = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    if (close < 0)
                        break;
                    i = close + 2;
                    continue;
                }
            }

            int opening = LiteralOpeningLength(text, i);
            if (opening > 0)
            {
                // Only the prefix and opening quotes become code, so searches for "\"" or "$\""
                // find where literals begin. The body, any holes and the closing delimiter stay
                // non-code, unlike in LiteralMask.
                for (int k = i; k < i + opening; k++)
                    code[k] = true;

                int end = LiteralEnd(text, i);
                // An unclosed literal leaves the rest of the line non-code.
                if (end < 0)
                    break;
                i = end + 1;
                continue;
            }

            code[i] = true;
            i++;
        }

        return code;
    }

    private static void MarkLiterals(string text, int start, int end, bool[] literal)
    {
        int i = start;
        while (i < end)
        {
            if (LiteralOpeningLength(text, i) == 0)
            {
                i++;
                continue;
            }

            List<int> holes = new List<int>();
            int close = LiteralEnd(text, i, holes);
            // An unclosed literal is marked to the end of the range.
            int last = close < 0 ? end - 1 : close;
            Array.Fill(literal, true, i, last - i + 1);
            // Holes come in (open, close) pairs. Each hole, braces included, is reset to
            // non-literal, and the literals inside it are marked again by recursion.
            for (int h = 0; h < holes.Count; h += 2)
            {
                Array.Fill(literal, false, holes[h], holes[h + 1] - holes[h] + 1);
                MarkLiterals(text, holes[h] + 1, holes[h + 1], literal);
            }

            i = last + 1;
        }
    }

    /// <summary>Length of the prefix and opening quotes of a literal starting at index; 0 if none starts there.</summary>
    private static int LiteralOpeningLength(string text, int index)
    {
        char c = text[index];
        if (c == '\'')
            return 1;

        int quote = index;
        bool verbatim = false;
        while (quote < text.Length && (text[quote] == '@' || text[quote] == '$'))
        {
            verbatim |= text[quote] == '@';
            quote++;
        }

        // A prefix of more than four '@'/'$' characters does not open a literal.
        if (quote >= text.Length || text[quote] != '"' || quote - index > 4)
            return 0;

        int quotes = CountQuotes(text, quote);
        int prefix = quote - index;
        // Three or more quotes open a raw literal only without '@'. An empty regular literal has
        // two quotes and so a one-quote opening. Example: $@" gives 3 and $""" gives 4.
        return !verbatim && quotes >= 3 ? prefix + quotes : prefix + 1;
    }

    /// <summary>
    /// Index of the closing delimiter of the literal starting at start (prefix or opening quote); -1 if unclosed. The
    /// braces of its interpolation holes are added to holes, opening and closing one in turn.
    /// </summary>
    private static int LiteralEnd(string text, int start, List<int>? holes = null)
    {
        if (text[start] == '\'')
            return CharLiteralEnd(text, start);

        int prefixStart = start;
        // The scan may start at the quote after the prefix, so it walks back to include the prefix
        // and set the verbatim and interpolated flags from it.
        while (prefixStart > 0 && (text[prefixStart - 1] == '@' || text[prefixStart - 1] == '$'))
            prefixStart--;

        bool verbatim = false;
        bool interpolated = false;
        int quote = prefixStart;
        while (quote < text.Length && (text[quote] == '@' || text[quote] == '$'))
        {
            if (text[quote] == '@')
                verbatim = true;
            else
                interpolated = true;
            quote++;
        }

        if (quote >= text.Length || text[quote] != '"')
            return -1;

        int quotes = CountQuotes(text, quote);
        if (!verbatim && quotes >= 3)
        {
            // A raw literal closes at the next run of the same number of quotes, and the index of
            // that run's last quote is returned. Example: """ab""" at 0 finds the run at 5 and
            // returns 7. Holes in raw literals are not recorded.
            int close = text.IndexOf(new string('"', quotes), quote + quotes, StringComparison.Ordinal);
            return close < 0 ? -1 : close + quotes - 1;
        }

        int i = quote + 1;
        while (i < text.Length)
        {
            char c = text[i];
            if (c == '"')
            {
                // In a verbatim literal "" is an escaped quote, not the end.
                if (verbatim && i + 1 < text.Length && text[i + 1] == '"')
                {
                    i += 2;
                    continue;
                }
                return i;
            }

            // A backslash skips the next character only in non-verbatim literals.
            if (c == '\\' && !verbatim)
            {
                i += 2;
                continue;
            }

            if (c == '{' && interpolated)
            {
                // "{{" is an escaped brace, not a hole.
                if (i + 1 < text.Length && text[i + 1] == '{')
                {
                    i += 2;
                    continue;
                }

                int open = i;
                // This returns the index of the hole's '}'. The i++ below resumes after it, and an
                // unclosed hole makes the whole literal unclosed.
                i = InterpolationHoleEnd(text, i);
                if (i < 0)
                    return -1;
                holes?.Add(open);
                holes?.Add(i);
            }

            i++;
        }

        return -1;
    }

    private static int CharLiteralEnd(string text, int start)
    {
        int i = start + 1;
        while (i < text.Length)
        {
            if (text[i] == '\\')
                i += 2;
            else if (text[i] == '\'')
                return i;
            else
                i++;
        }

        return -1;
    }

    /// <summary>Index of the '}' closing the interpolation hole opened at open; literals inside the hole are skipped.</summary>
    private static int InterpolationHoleEnd(string text, int open)
    {
        // Depth counts every bracket kind, starting with the hole's own '{'. The hole ends when
        // depth returns to 0 on a '}'. A different closer at that point gives -1.
        int depth = 0;
        int i = open;
        while (i < text.Length)
        {
            char c = text[i];
            // Literals inside the hole are skipped whole, so their braces and brackets are not
            // counted.
            if (c == '"' || c == '\'' || ((c == '@' || c == '$') && LiteralOpeningLength(text, i) > 0))
            {
                i = LiteralEnd(text, i);
                if (i < 0)
                    return -1;
            }
            else if (c == '(' || c == '[' || c == '{')
                depth++;
            else if (c == ')' || c == ']' || c == '}')
            {
                depth--;
                if (depth == 0)
                    return c == '}' ? i : -1;
            }

            i++;
        }

        return -1;
    }

    private static int CountQuotes(string text, int index)
    {
        int count = 0;
        while (index + count < text.Length && text[index + count] == '"')
            count++;

        return count;
    }

    /// <summary>Indices of separator outside literals and not nested in brackets or a generic argument list.</summary>
    private static IEnumerable<int> TopLevelIndices(string text, char separator)
    {
        bool[] code = CodeMask(text, false);
        int depth = 0;
        int i = 0;
        while (i < text.Length)
        {
            if (!code[i])
            {
                i++;
                continue;
            }

            char c = text[i];
            if (c == separator && depth == 0)
                yield return i;
            else if (c == '(' || c == '[' || c == '{')
                depth++;
            else if ((c == ')' || c == ']' || c == '}') && depth > 0)
                depth--;
            else if (c == '<')
            {
                // A whole generic argument list is skipped, so its commas do not split
                // "Dictionary<int, string>". A '<' that is an operator is read as an ordinary
                // character.
                int close = GenericArgumentsEnd(text, i);
                if (close > -1)
                {
                    i = close + 1;
                    continue;
                }
            }

            i++;
        }
    }

    /// <summary>
    /// Index of the '&gt;' closing a generic argument list opened at open (directly after a name); -1 if the '&lt;'
    /// is an operator.
    /// </summary>
    private static int GenericArgumentsEnd(string text, int open)
    {
        // A generic list opens only directly after an identifier character. "a < b" with a space
        // is a comparison.
        if (open == 0 || !IsIdentifierChar(text[open - 1]))
            return -1;

        int depth = 0;
        int innerDepth = 0;
        for (int i = open; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '<')
            {
                // A '<' followed by '<' or '=' means "<<" or "<=", not a type argument list.
                if (i + 1 < text.Length && (text[i + 1] == '<' || text[i + 1] == '='))
                    return -1;
                depth++;
            }
            else if (c == '>')
            {
                // A '>' that would close the list while a '(' or '[' is still open is a comparison
                // inside an argument.
                if (innerDepth > 0 && depth == 1)
                    return -1;
                depth--;
                if (depth == 0)
                    return i;
            }
            else if (c == '(' || c == '[')
                innerDepth++;
            else if (c == ')' || c == ']')
            {
                if (innerDepth == 0)
                    return -1;
                innerDepth--;
            }
            else if (!IsIdentifierChar(c) && !char.IsWhiteSpace(c) && ",.?:*".IndexOf(c) == -1)
                return -1;
        }

        return -1;
    }
}
