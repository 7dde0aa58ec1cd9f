internal static class Lines
{
    public static List<string> SmarterSplit(string text) => LineScanner._g1975(text);

    public static bool IsPreprocessorDirective(string text, int index, char marker, bool trimLine) => LineScanner.Copyright_LorriVik_g1976(text, index, marker, trimLine);
}
