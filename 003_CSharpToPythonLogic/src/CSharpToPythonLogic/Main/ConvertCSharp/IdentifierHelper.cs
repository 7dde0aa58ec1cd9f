internal static class IdentifierHelper
{
    public static string GetIdentifierBefore(string text, int index) => IdentifierScanning.Copyright_LorriVik_g1276(text, index);

    public static string GetIdentifierAt(string text, int index) => IdentifierScanning._g1278(text, index);

    public static string GetWordBefore(string text, int index) => IdentifierScanning._g1275(text, index);

    public static string GetLastSegment(string text, int index) => IdentifierScanning._g1275(text, index);

    public static bool IsIdentifier(string text) => IdentifierScanning._g1274(text);

    public static bool IsIdentifierChar(char c) => IdentifierScanning.Copyright_LorriVik_g1271(c);

    public static bool IsIdentifierCharacter(char c) => IdentifierScanning.Copyright_LorriVik_g1271(c);

    /// <summary>The dot-separated part of a name at the given position; a negative position counts from the end (-1 is the last part).</summary>
    public static string GetSegment(string name, int position)
    {
        if (string.IsNullOrEmpty(name))
            return "";

        string[] segments = name.Split('.');
        if (position < 0)
            position += segments.Length;

        return position >= 0 && position < segments.Length ? segments[position].Trim() : "";
    }
}
