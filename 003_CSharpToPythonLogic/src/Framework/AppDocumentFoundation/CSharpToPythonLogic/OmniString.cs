internal static class OmniString
{
    /// <summary>Replaces count characters at index with replacement.</summary>
    public static string ReplaceRange(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    /// <summary>Start of the last occurrence of value that ends at or before index; -1 if none.</summary>
    public static int PositionOfTextEndingAt(string text, string value, int index) => StringBuilderCSharp.LastIndexOf(text, value, index);

    /// <summary>Start of the first occurrence of value at or after index; -1 if none.</summary>
    public static int PositionOfTextAt(string text, string value, int index) => StringBuilderCSharp.IndexOf(text, value, index);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);
}
