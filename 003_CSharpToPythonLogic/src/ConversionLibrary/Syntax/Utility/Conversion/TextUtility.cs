/// <summary>
/// Thin text helpers for the conversion code; each one passes its arguments straight to a
/// LineScanner method.
/// </summary>
internal static class TextUtility
{
    public static int CountOccurrences(string text, string value) => LineScanner.CountOccurrences(text, value);

    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);
}
