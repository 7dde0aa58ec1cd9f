internal static class StringSplitter
{
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.Copyright_LorriVik_g1996(text, separator, trimParts);
}
