/// <summary>
/// Thin string helpers for the script conversion, each passing its arguments straight to
/// StringExtensions, StringBuilderCSharp or Edit.
/// </summary>
internal static class CSString
{
    /// <summary>Replaces count characters at index with replacement.</summary>
    public static string ReplaceRange(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    /// <summary>
    /// Both IndexOf overloads go to StringBuilderCSharp, not string.IndexOf, so its matching rules
    /// apply.
    /// </summary>
    public static int IndexOf(string text, string value) => StringBuilderCSharp.IndexOf(text, value);

    public static int IndexOf(string text, string value, int startIndex) => StringBuilderCSharp.IndexOf(text, value, startIndex);

    public static bool StartsWithText(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static string RemoveWhitespace(string text) => Edit.RemoveWhitespace(text);
}
