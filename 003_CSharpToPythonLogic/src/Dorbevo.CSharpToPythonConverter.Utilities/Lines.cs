internal static class Lines
{
    public static List<string> SmarterSplit(string text) => _g1960._g1975(text);

    public static bool IsPreprocessorDirective(string text, int index, char marker, bool trimLine) => _g1960.Copyright_LorriVik_g1976(text, index, marker, trimLine);
}
