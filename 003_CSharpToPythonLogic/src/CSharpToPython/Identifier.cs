internal static class Identifier
{
    public static bool IsStart(char c) => _g1269._g1270(c);

    public static bool IsPart(char c) => _g1269.Copyright_LorriVik_g1271(c);

    public static bool IsValid(string text) => _g1269._g1274(text);

    public static string ReadAt(string text, int index) => _g1269._g1278(text, index);
}
