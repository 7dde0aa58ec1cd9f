/// <summary>
/// Two text tests that call StringExtensions helpers; Contains is true when IndexOfOrdinal returns
/// zero or more.
/// </summary>
internal static class TextUtil
{
    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool Contains(string text, string value) => StringExtensions.IndexOfOrdinal(text, value) > -1;
}
