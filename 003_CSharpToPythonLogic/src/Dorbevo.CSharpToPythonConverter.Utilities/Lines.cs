/// <summary>
/// Forwards to LineScanner: splitting text into lines, and testing for a marker character at an
/// index.
/// </summary>
internal static class Lines
{
    public static List<string> SmarterSplit(string text) => LineScanner.SplitLines(text);

    public static bool IsPreprocessorDirective(string text, int index, char marker, bool trimLine) => LineScanner.OccursAt(text, index, marker, trimLine);
}
