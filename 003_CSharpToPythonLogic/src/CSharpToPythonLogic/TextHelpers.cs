internal static class TextHelpers
{
    public static char NextNonSpaceChar(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    /// <summary>Index where name starts when it ends just before endIndex (white space between allowed); -1 if it does not.</summary>
    public static int FindNameStart(string text, string name, int endIndex)
    {
        // An endIndex past the text is clamped. For example, "foo bar  " with "bar" and 9 skips
        // the spaces back to index 6 and returns 4.
        int last = Math.Min(endIndex, text.Length) - 1;
        while (last >= 0 && char.IsWhiteSpace(text[last]))
            last--;

        int start = last - name.Length + 1;
        if (start < 0 || string.CompareOrdinal(text, start, name, 0, name.Length) != 0)
            return -1;

        return start;
    }
}
