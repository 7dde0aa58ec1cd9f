internal static class StringSplitter
{
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => _g1960.Copyright_LorriVik_g1996(text, separator, trimParts);
}
