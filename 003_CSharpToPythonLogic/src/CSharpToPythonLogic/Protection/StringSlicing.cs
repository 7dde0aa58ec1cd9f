internal static class StringSlicing
{
    /// <summary>The text strictly between the delimiters at open and close.</summary>
    public static string Between(string text, int open, int close) => text.Substring(open + 1, close - open - 1);
}
