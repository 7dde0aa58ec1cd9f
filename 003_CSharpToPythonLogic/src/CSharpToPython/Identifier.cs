internal static class Identifier
{
    public static bool IsStart(char c) => IdentifierScanning._g1270(c);

    public static bool IsPart(char c) => IdentifierScanning.Copyright_LorriVik_g1271(c);

    public static bool IsValid(string text) => IdentifierScanning._g1274(text);

    public static string ReadAt(string text, int index) => IdentifierScanning._g1278(text, index);
}
