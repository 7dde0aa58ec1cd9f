internal static class StringUtility
{
    /// <summary>
    /// This is an ordinal prefix test.
    /// </summary>
    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    /// <summary>Index of the first occurrence of word as a whole word outside literals; -1 if none.</summary>
    public static int IndexOfWord(string text, string word) => LineScanner.IndexOfWord(text, word, 0, true);
}
