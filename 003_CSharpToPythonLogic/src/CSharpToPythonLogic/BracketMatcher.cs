using System;
using System.Collections.Generic;

/// <summary>
/// Bracket matching in C# code and in partly converted lines: round, square and curly brackets, and angle brackets where
/// they enclose type arguments. String and char literals (regular, verbatim, interpolated, raw) are skipped, while the code
/// in interpolation holes counts as code. Indexes are -1 where nothing is found.
/// </summary>
internal static class BracketMatcher
{
    /// <summary>The text between the bracket at <paramref name="openIndex"/> and its matching bracket, as it stands.</summary>
    internal static string Contents(string text, int openIndex)
    {
        return Contents(text, openIndex, FindClose(text, openIndex));
    }

    /// <summary>The text between <paramref name="openIndex"/> and <paramref name="closeIndex"/>, as it stands.</summary>
    internal static string Contents(string text, int openIndex, int closeIndex)
    {
        // Gives "" for null text, a bad index, or a closeIndex of -1 from an unmatched bracket, so
        // callers never see an exception here.
        if (text == null || openIndex < 0 || closeIndex <= openIndex || closeIndex >= text.Length)
            return "";

        return text.Substring(openIndex + 1, closeIndex - openIndex - 1);
    }

    /// <summary>The trimmed text between the bracket at <paramref name="openIndex"/> and its matching bracket.</summary>
    internal static string TrimmedContents(string text, int openIndex)
    {
        return Contents(text, openIndex).Trim();
    }

    /// <summary>The trimmed text between <paramref name="openIndex"/> and <paramref name="closeIndex"/>.</summary>
    internal static string TrimmedContents(string text, int openIndex, int closeIndex)
    {
        return Contents(text, openIndex, closeIndex).Trim();
    }

    /// <summary>The innermost open bracket of the given kind that encloses <paramref name="index"/>.</summary>
    internal static int EnclosingOpen(string text, int index, BracketType kind)
    {
        // Nothing comes before index 0, so no bracket can enclose it. An index past the end is
        // clamped, so the scan starts at the last character.
        if (string.IsNullOrEmpty(text) || index <= 0)
            return -1;

        return EnclosingOpen(text, Math.Min(index, text.Length), kind, LineScanner.LiteralMask(text));
    }

    /// <summary>The bracket that closes the one at <paramref name="openIndex"/> ( '(', '[', '{' or a type-argument '&lt;' ).</summary>
    internal static int FindClose(string text, int openIndex)
    {
        if (!IsIndexIn(text, openIndex))
            return -1;

        return MatchClose(text, openIndex, LineScanner.LiteralMask(text));
    }

    /// <summary>The bracket that opens the one at <paramref name="closeIndex"/> ( ')', ']', '}' or a type-argument '&gt;' ).</summary>
    internal static int FindOpen(string text, int closeIndex)
    {
        if (!IsIndexIn(text, closeIndex))
            return -1;

        return MatchOpen(text, closeIndex, LineScanner.LiteralMask(text));
    }

    /// <summary>
    /// The bracket that opens the one at <paramref name="closeIndex"/>, moved back over any [...] groups right before it:
    /// the start of "[1][2]" in "a[1][2]".
    /// </summary>
    internal static int FindOpenBeforeIndexGroups(string text, int closeIndex)
    {
        if (!IsIndexIn(text, closeIndex))
            return -1;

        bool[] literal = LineScanner.LiteralMask(text);
        int openIndex = MatchOpen(text, closeIndex, literal);
        // Example "a[1][2]" with closeIndex 6: the match is 4; ']' at 3 leads back to 1; 'a' stops
        // the walk, so 1 is returned.
        while (openIndex > 0)
        {
            int before = openIndex - 1;
            while (before > -1 && char.IsWhiteSpace(text[before]))
                before--;

            // A ']' inside a string or char literal is text, not an index group, so it ends the
            // walk.
            if (before == -1 || text[before] != ']' || literal[before])
                break;

            int previousOpen = MatchOpen(text, before, literal);
            if (previousOpen == -1)
                break;

            openIndex = previousOpen;
        }

        return openIndex;
    }

    /// <summary>Whether <paramref name="index"/> lies inside a bracket of the given kind.</summary>
    internal static bool IsInside(string text, int index, BracketType kind)
    {
        return EnclosingOpen(text, index, kind) > -1;
    }

    /// <summary>Whether <paramref name="index"/> lies inside a bracket of the given kind; <paramref name="closeIndex"/> is the innermost one's closing bracket.</summary>
    internal static bool IsInside(string text, int index, BracketType kind, out int closeIndex)
    {
        closeIndex = -1;
        if (string.IsNullOrEmpty(text) || index <= 0)
            return false;

        bool[] literal = LineScanner.LiteralMask(text);
        int openIndex = EnclosingOpen(text, Math.Min(index, text.Length), kind, literal);
        if (openIndex == -1)
            return false;

        // This can still be -1 when the enclosing bracket is never closed (as in "f(a, b"), even
        // though the method returns true.
        closeIndex = MatchClose(text, openIndex, literal);
        return true;
    }

    /// <summary>
    /// The bracket that closes the one at <paramref name="openIndex"/>, moved on over any [...] groups right after it:
    /// the end of "[3][]" in "new int[3][]".
    /// </summary>
    internal static int FindCloseAfterIndexGroups(string text, int openIndex)
    {
        if (!IsIndexIn(text, openIndex))
            return -1;

        bool[] literal = LineScanner.LiteralMask(text);
        int closeIndex = MatchClose(text, openIndex, literal);
        while (closeIndex > -1)
        {
            int after = closeIndex + 1;
            while (after < text.Length && char.IsWhiteSpace(text[after]))
                after++;

            // Example "new int[3][]" with openIndex 7: the match is 9; '[' at 10 extends it to 11;
            // the end of text stops the walk.
            if (after == text.Length || text[after] != '[' || literal[after])
                break;

            int nextClose = MatchClose(text, after, literal);
            if (nextClose == -1)
                break;

            closeIndex = nextClose;
        }

        return closeIndex;
    }

    /// <summary>The '&gt;' that closes the type-argument list opened by the '&lt;' at <paramref name="openIndex"/>.</summary>
    internal static int FindTypeArgumentsClose(string text, int openIndex)
    {
        if (!IsIndexIn(text, openIndex) || text[openIndex] != '<')
            return -1;

        return CloseAngle(text, openIndex, LineScanner.LiteralMask(text));
    }

    /// <summary>The '&lt;' that opens the type-argument list closed by the '&gt;' at <paramref name="closeIndex"/>.</summary>
    internal static int FindTypeArgumentsOpen(string text, int closeIndex)
    {
        if (!IsIndexIn(text, closeIndex) || text[closeIndex] != '>')
            return -1;

        return OpenAngle(text, closeIndex, LineScanner.LiteralMask(text));
    }

    /// <summary>How many round, square and curly brackets are open at <paramref name="index"/>.</summary>
    internal static int NestingDepth(string text, int index)
    {
        return Depth(text, index, true);
    }

    /// <summary>Whether as many round, square and curly brackets close in <paramref name="text"/> as open.</summary>
    internal static bool AreBracketsBalanced(string text)
    {
        // Closing brackets are counted even with none open, so a stray ')' pulls the total below
        // zero.
        return Depth(text, text.Length, false) == 0;
    }

    /// <summary>
    /// Splits <paramref name="text"/> at the separators outside literals and brackets, type-argument lists included
    /// (for parameter and type-argument lists).
    /// </summary>
    internal static List<string> SplitTopLevel(string text, char separator)
    {
        List<string> parts = new List<string>();
        bool[] literal = LineScanner.LiteralMask(text);
        int depth = 0;
        int start = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (literal[i])
                continue;

            char c = text[i];
            if (c == '(' || c == '[' || c == '{')
                depth++;
            else if (c == ')' || c == ']' || c == '}')
            {
                // A stray closing bracket never drives depth negative, so later separators still
                // split.
                if (depth > 0)
                    depth--;
            }
            else if (c == '<')
            {
                // A '<' that opens type arguments jumps to its '>', so the ',' in
                // "Dictionary<string, int>" does not split. A '<' operator gives -1 and is passed
                // over as a plain character.
                int closeIndex = CloseAngle(text, i, literal);
                if (closeIndex > -1)
                    i = closeIndex;
            }
            else if (c == separator && depth == 0)
            {
                parts.Add(text.Substring(start, i - start));
                start = i + 1;
            }
        }

        // The last part is always added: empty text gives one empty part, and a trailing separator
        // gives a trailing empty part.
        parts.Add(text.Substring(start));
        return parts;
    }

    /// <summary>Brackets opened minus brackets closed before <paramref name="index"/>; with <paramref name="openOnly"/>, a closing bracket with none open is not counted.</summary>
    private static int Depth(string text, int index, bool openOnly)
    {
        if (string.IsNullOrEmpty(text) || index <= 0)
            return 0;

        bool[] literal = LineScanner.LiteralMask(text);
        int end = Math.Min(index, text.Length);
        int depth = 0;
        for (int i = 0; i < end; i++)
        {
            if (literal[i])
                continue;

            switch (text[i])
            {
                case '(':
                case '[':
                case '{':
                    depth++;
                    break;
                case ')':
                case ']':
                case '}':
                    // With openOnly, a stray ')' cannot make the depth of later text lower.
                    if (depth > 0 || !openOnly)
                        depth--;
                    break;
            }
        }

        return depth;
    }

    private static bool IsIndexIn(string text, int index)
    {
        return text != null && index > -1 && index < text.Length;
    }

    private static int MatchClose(string text, int openIndex, bool[] literal)
    {
        char open = text[openIndex];
        if (open == '<')
            return CloseAngle(text, openIndex, literal);

        char close = open switch
        {
            '(' => ')',
            '[' => ']',
            '{' => '}',
            _ => '\0'
        };
        if (close == '\0')
            return -1;

        // A bracket inside a literal is matched only within that literal and gives -1 once the
        // literal ends. A bracket in code skips every literal character.
        bool inLiteral = literal[openIndex];
        int depth = 0;
        for (int i = openIndex + 1; i < text.Length; i++)
        {
            if (literal[i] != inLiteral)
            {
                if (inLiteral)
                    return -1;
                continue;
            }

            // Only the same bracket kind is counted, so in "( [ )" the ')' closes the '('.
            if (text[i] == open)
                depth++;
            else if (text[i] == close)
            {
                if (depth == 0)
                    return i;
                depth--;
            }
        }

        return -1;
    }

    private static int MatchOpen(string text, int closeIndex, bool[] literal)
    {
        char close = text[closeIndex];
        if (close == '>')
            return OpenAngle(text, closeIndex, literal);

        char open = close switch
        {
            ')' => '(',
            ']' => '[',
            '}' => '{',
            _ => '\0'
        };
        if (open == '\0')
            return -1;

        bool inLiteral = literal[closeIndex];
        int depth = 0;
        for (int i = closeIndex - 1; i > -1; i--)
        {
            if (literal[i] != inLiteral)
            {
                if (inLiteral)
                    return -1;
                continue;
            }

            if (text[i] == close)
                depth++;
            else if (text[i] == open)
            {
                if (depth == 0)
                    return i;
                depth--;
            }
        }

        return -1;
    }

    private static int EnclosingOpen(string text, int index, BracketType kind, bool[] literal)
    {
        if (kind == BracketType.Angle)
        {
            // Every '<' before index is tried, and it encloses index when its '>' is at or after
            // index. Nested lists are not counted, so the nearest qualifying '<' wins.
            for (int i = index - 1; i > -1; i--)
            {
                if (text[i] == '<' && !literal[i] && CloseAngle(text, i, literal) >= index)
                    return i;
            }

            return -1;
        }

        char open = kind switch
        {
            BracketType.Round => '(',
            BracketType.Square => '[',
            _ => '{'
        };
        char close = kind switch
        {
            BracketType.Round => ')',
            BracketType.Square => ']',
            _ => '}'
        };

        int depth = 0;
        // Only characters before index are scanned, so a bracket at index itself does not enclose
        // it.
        for (int i = index - 1; i > -1; i--)
        {
            if (literal[i])
                continue;

            if (text[i] == close)
                depth++;
            else if (text[i] == open)
            {
                if (depth == 0)
                    return i;
                depth--;
            }
        }

        return -1;
    }

    /// <summary>
    /// Type arguments hold names, '.', ',', '?', '*', "::", nested type-argument lists, and tuples or array ranks in
    /// round or square brackets; anything else means the '&lt;' is an operator.
    /// </summary>
    private static int CloseAngle(string text, int openIndex, bool[] literal)
    {
        if (literal[openIndex])
            return -1;

        int angles = 1;
        int nested = 0;
        for (int i = openIndex + 1; i < text.Length; i++)
        {
            char c = text[i];
            // A literal is allowed inside round or square brackets (a tuple or rank). Anywhere
            // else it means the '<' is a comparison.
            if (literal[i])
            {
                if (nested == 0)
                    return -1;
                continue;
            }

            switch (c)
            {
                case '(':
                case '[':
                    nested++;
                    continue;
                case ')':
                case ']':
                    // A closer with none open inside the list belongs to an outer expression, so
                    // the '<' cannot start type arguments.
                    if (nested == 0)
                        return -1;
                    nested--;
                    continue;
                // A statement or block boundary ends the search even inside nested brackets.
                case ';':
                case '{':
                case '}':
                    return -1;
            }

            if (nested > 0)
                continue;

            // In "List<List<int>>" the count goes 1, 2, 1, 0, so the second '>' is returned.
            if (c == '<')
                angles++;
            else if (c == '>')
            {
                angles--;
                if (angles == 0)
                    return i;
            }
            else if (!IsTypeArgumentChar(text, i))
                return -1;
        }

        return -1;
    }

    private static int OpenAngle(string text, int closeIndex, bool[] literal)
    {
        // A '>' right after '=' or '-' is part of "=>" or "->", not a type-argument close.
        if (literal[closeIndex] || IsArrowEnd(text, closeIndex))
            return -1;

        int angles = 1;
        int nested = 0;
        for (int i = closeIndex - 1; i > -1; i--)
        {
            char c = text[i];
            if (literal[i])
            {
                if (nested == 0)
                    return -1;
                continue;
            }

            switch (c)
            {
                case ')':
                case ']':
                    nested++;
                    continue;
                case '(':
                case '[':
                    if (nested == 0)
                        return -1;
                    nested--;
                    continue;
                case ';':
                case '{':
                case '}':
                    return -1;
            }

            if (nested > 0)
                continue;

            if (c == '>')
            {
                if (IsArrowEnd(text, i))
                    return -1;
                angles++;
            }
            else if (c == '<')
            {
                angles--;
                if (angles == 0)
                    return i;
            }
            else if (!IsTypeArgumentChar(text, i))
                return -1;
        }

        return -1;
    }

    private static bool IsArrowEnd(string text, int index)
    {
        return index > 0 && (text[index - 1] == '=' || text[index - 1] == '-');
    }

    private static bool IsTypeArgumentChar(string text, int index)
    {
        char c = text[index];
        if (char.IsLetterOrDigit(c) || char.IsWhiteSpace(c))
            return true;

        switch (c)
        {
            case '_':
            case '@':
            case '.':
            case ',':
            case '?':
            case '*':
                return true;
            case ':':
                // A single ':' is rejected; only "::" as in "global::System.String" is accepted.
                return (index > 0 && text[index - 1] == ':') || (index + 1 < text.Length && text[index + 1] == ':');
            default:
                return false;
        }
    }
}
