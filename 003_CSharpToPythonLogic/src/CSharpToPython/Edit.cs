/*
 * Gives the conversion passes one place for string edits and searches; every member but one
 * forwards to StringExtensions or StringBuilderCSharp, and only RemoveWhitespace does its own
 * work.
 */
using System.Text;

internal static class Edit
{
    /// <summary>Replaces count characters at index with replacement.</summary>
    public static string Replace(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    /// <summary>Replaces the single character at index.</summary>
    public static string ReplaceAt(string text, int index, string replacement) => StringExtensions.ReplaceAt(text, index, replacement);

    /// <summary>Replaces the single character at index.</summary>
    public static string ReplaceAt(string text, int index, char replacement) => StringExtensions.ReplaceAt(text, index, replacement);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool EndsWith(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);

    public static int IndexOf(string text, string value) => StringBuilderCSharp.IndexOf(text, value);

    public static int IndexOf(string text, string value, int startIndex) => StringBuilderCSharp.IndexOf(text, value, startIndex);

    public static int LastIndexOf(string text, string value, int startIndex) => StringBuilderCSharp.LastIndexOf(text, value, startIndex);

    /// <summary>The text without any white-space characters (spaces, tabs, line breaks).</summary>
    public static string RemoveWhitespace(string text)
    {
        // Null or empty text comes back as it is, so a null input stays null rather than becoming
        // "".
        if (string.IsNullOrEmpty(text))
            return text;

        // The result is never longer than the input, so its length is the capacity.
        StringBuilder result = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            // char.IsWhiteSpace also matches Unicode spaces and line breaks, so "a \tb\r\n" gives
            // "ab".
            if (!char.IsWhiteSpace(c))
                result.Append(c);
        }

        return result.ToString();
    }
}
