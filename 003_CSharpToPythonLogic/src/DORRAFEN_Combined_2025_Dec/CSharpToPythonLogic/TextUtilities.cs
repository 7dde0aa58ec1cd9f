internal static class TextUtilities
{
    public static bool MatchesAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => _g1960._g1977(text, index, value, skipWhiteSpace, caseSensitive);

    public static string Repeat(int count, string text) => _g1960.Copyright_LorriVik_g2021(count, text);

    /// <summary>True if text is not empty and every character of it is one of characters.</summary>
    public static bool ConsistsOnlyOf(string text, string characters)
    {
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
