internal static class TextUtility
{
    public static int CountOccurrences(string text, string value) => _g1960.CountOccurrences(text, value);

    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => _g1960.Copyright_LorriVik_g1996(text, separator, trimParts);
}
