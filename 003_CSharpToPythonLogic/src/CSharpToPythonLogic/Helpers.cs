using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Type-argument lists ("&lt;A, B&gt;") and stored numbers.
/// </summary>
internal static class Helpers
{
    /// <summary>The trimmed text inside the brackets that enclose all of <paramref name="text"/>; otherwise the trimmed text.</summary>
    internal static string StripOuterBrackets(string text)
    {
        string trimmed = text.Trim();
        if (trimmed.Length > 1 && BracketMatcher.FindClose(trimmed, 0) == trimmed.Length - 1)
            return BracketMatcher.TrimmedContents(trimmed, 0, trimmed.Length - 1);

        return trimmed;
    }

    /// <summary>
    /// Null or blank text counts as no arguments. Otherwise the outer brackets are removed and
    /// BracketMatcher.SplitTopLevel splits the rest on commas, so "&lt;int, string&gt;" gives 2.
    /// </summary>
    internal static int CountTypeArguments(string typeArguments)
    {
        if (string.IsNullOrWhiteSpace(typeArguments))
            return 0;

        return BracketMatcher.SplitTopLevel(StripOuterBrackets(typeArguments), ',').Count;
    }

    /// <summary>The type argument at <paramref name="index"/> (0-based), or "" when there is none.</summary>
    internal static string GetTypeArgument(string typeArguments, int index)
    {
        if (string.IsNullOrWhiteSpace(typeArguments) || index < 0)
            return "";

        List<string> arguments = BracketMatcher.SplitTopLevel(StripOuterBrackets(typeArguments), ',');
        return index < arguments.Count ? arguments[index].Trim() : "";
    }

    /// <summary>The integer in <paramref name="text"/>, or 0 when it holds none.</summary>
    internal static int GetInt(string text)
    {
        // Null, blank, non-integer and out-of-range text all give 0, the same result as a stored
        // zero. Invariant culture keeps the result the same whatever the machine's locale.
        return int.TryParse(text?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
    }
}
