/// <summary>Argument lists of the calls in a snippet.</summary>
internal static class CSArguments
{
    /// <summary>The argument list without its first <paramref name="count"/> arguments; a leading ", " of the list is kept.</summary>
    public static string RemoveLeading(string arguments, int count)
    {
        string text = arguments.TrimStart();
        bool leadingComma = text.StartsWith(',');
        if (leadingComma)
            text = text.Substring(1);
        List<string> parts = LineScanner.SplitOutsideLiterals(text, ',', true);
        if (parts.Count == 1 && parts[0].Length == 0)
            parts.Clear();
        parts.RemoveRange(0, Math.Min(count, parts.Count));
        string result = string.Join(", ", parts);
        return leadingComma && result.Length > 0 ? ", " + result : result;
    }
}
