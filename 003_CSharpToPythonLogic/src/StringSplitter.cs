/// <summary>
/// Splits text at each separator found outside string and character literals, optionally trimming
/// parts, by passing the call to LineScanner.
/// </summary>
internal static class StringSplitter
{
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);
}
