/// <summary>
/// Identifier scanning: character classes, validity, and reading a simple or qualified (dotted) identifier
/// forwards from an index or backwards from an index. A leading '@' (verbatim identifier) belongs to the identifier.
/// </summary>
internal static class IdentifierScanning
{
    /// <summary>True if the character can start an identifier (letter or underscore).</summary>
    public static bool IsIdentifierStart(char c)
    {
        // Any Unicode letter can start an identifier; a digit cannot.
        return char.IsLetter(c) || c == '_';
    }

    /// <summary>True if the character can be part of an identifier (letter, digit or underscore).</summary>
    public static bool IsIdentifierChar(char c)
    {
        return char.IsLetterOrDigit(c) || c == '_';
    }

    /// <summary>True if the character is white space (the separator after an identifier).</summary>
    public static bool IsWhiteSpace(char c)
    {
        return char.IsWhiteSpace(c);
    }

    /// <summary>True if the text is an identifier or a dotted name made of identifiers ("a", "@class", "System.Text").</summary>
    public static bool IsIdentifierOrDottedName(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        int i = 0;
        while (true)
        {
            // Each dotted part may start with '@', as in "@class.x".
            if (i < text.Length && text[i] == '@')
                i++;

            if (i >= text.Length || !IsIdentifierStart(text[i]))
                return false;

            while (i < text.Length && IsIdentifierChar(text[i]))
                i++;

            // The text must end on an identifier, so a trailing dot as in "a." fails.
            if (i == text.Length)
                return true;

            if (text[i] != '.')
                return false;

            // After the dot another identifier must start at once, so "a..b" and "a. b" fail.
            i++;
        }
    }

    /// <summary>The simple identifier that ends at or before index, skipping white space backwards; index -1 means the end of the text.</summary>
    public static string IdentifierBefore(string text, int index)
    {
        int start = IdentifierStartBefore(text, index, out int end);
        return start < 0 ? "" : text.Substring(start, end - start);
    }

    /// <summary>The qualified (dotted) identifier that ends at or before index, skipping white space backwards; index -1 means the end of the text.</summary>
    public static string QualifiedIdentifierBefore(string text, int index)
    {
        int start = IdentifierStartBefore(text, index, out int end);
        if (start < 0)
            return "";

        // There must be room for the dot and at least one character before it. For "x = a.b.c" at
        // the end, the result is "a.b.c".
        while (start > 1 && text[start - 1] == '.')
        {
            int previousStart = IdentifierStartBefore(text, start - 2, out int previousEnd);
            // White space between an identifier and the dot stops the name: "a .b" gives "b".
            if (previousStart < 0 || previousEnd != start - 1)
                break;

            start = previousStart;
        }

        return text.Substring(start, end - start);
    }

    /// <summary>True if the first non-white-space character before index is '.', i.e. the identifier at index is a member access.</summary>
    public static bool FollowsDot(string text, int index)
    {
        if (text == null)
            return false;

        // An index past the end is taken as the end of the text.
        int i = Math.Min(index, text.Length) - 1;
        while (i >= 0 && char.IsWhiteSpace(text[i]))
            i--;

        return i >= 0 && text[i] == '.';
    }

    /// <summary>The simple identifier that starts at index, after any white space.</summary>
    public static string IdentifierAt(string text, int index)
    {
        int start = IdentifierStartAt(text, index, out int end);
        return start < 0 ? "" : text.Substring(start, end - start);
    }

    /// <summary>The qualified (dotted) identifier that starts at index, after any white space.</summary>
    public static string QualifiedIdentifierAt(string text, int index)
    {
        int start = IdentifierStartAt(text, index, out int end);
        if (start < 0)
            return "";

        // The dot must be directly followed by an identifier: "a. b" gives "a", and a trailing
        // "a." gives "a".
        while (end + 1 < text.Length && text[end] == '.')
        {
            int nextStart = IdentifierStartAt(text, end + 1, out int nextEnd);
            if (nextStart != end + 1)
                break;

            end = nextEnd;
        }

        return text.Substring(start, end - start);
    }

    private static int IdentifierStartAt(string text, int index, out int end)
    {
        end = -1;
        if (text == null)
            return -1;

        int i = Math.Max(index, 0);
        while (i < text.Length && char.IsWhiteSpace(text[i]))
            i++;

        int start = i;
        // '@' counts only when a character follows it; a lone final '@' is not an identifier.
        if (i + 1 < text.Length && text[i] == '@')
            i++;

        if (i >= text.Length || !IsIdentifierStart(text[i]))
            return -1;

        while (i < text.Length && IsIdentifierChar(text[i]))
            i++;

        end = i;
        return start;
    }

    private static int IdentifierStartBefore(string text, int index, out int end)
    {
        end = -1;
        if (string.IsNullOrEmpty(text))
            return -1;

        // An index of -1 or past the end means the last character.
        int i = index < 0 || index >= text.Length ? text.Length - 1 : index;
        while (i >= 0 && char.IsWhiteSpace(text[i]))
            i--;

        int last = i;
        while (i >= 0 && IsIdentifierChar(text[i]))
            i--;

        int start = i + 1;
        // The run of identifier characters must begin with a letter or underscore. "9abc" gives no
        // identifier rather than "abc".
        if (start > last || !IsIdentifierStart(text[start]))
            return -1;

        // An '@' just before the run is part of the identifier.
        if (i >= 0 && text[i] == '@')
            start = i;

        end = last + 1;
        return start;
    }
}
