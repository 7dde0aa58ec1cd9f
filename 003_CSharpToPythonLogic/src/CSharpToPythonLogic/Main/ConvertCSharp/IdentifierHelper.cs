/// <summary>
/// Thin forwarders to IdentifierScanning for reading identifiers and dotted names around a position
/// in a line, plus GetSegment, which picks one dot-separated part of a name by index.
/// </summary>
internal static class IdentifierHelper
{
    public static string GetIdentifierBefore(string text, int index) => IdentifierScanning.QualifiedIdentifierBefore(text, index);

    public static string GetIdentifierAt(string text, int index) => IdentifierScanning.IdentifierAt(text, index);

    public static string GetWordBefore(string text, int index) => IdentifierScanning.IdentifierBefore(text, index);

    /// <summary>
    /// Makes the same call as GetWordBefore, so the two always return the same text.
    /// </summary>
    public static string GetLastSegment(string text, int index) => IdentifierScanning.IdentifierBefore(text, index);

    public static bool IsIdentifier(string text) => IdentifierScanning.IsIdentifierOrDottedName(text);

    public static bool IsIdentifierChar(char c) => IdentifierScanning.IsIdentifierChar(c);

    /// <summary>
    /// Same check as IsIdentifierChar.
    /// </summary>
    public static bool IsIdentifierCharacter(char c) => IdentifierScanning.IsIdentifierChar(c);

    /// <summary>The dot-separated part of a name at the given position; a negative position counts from the end (-1 is the last part).</summary>
    public static string GetSegment(string name, int position)
    {
        if (string.IsNullOrEmpty(name))
            return "";

        string[] segments = name.Split('.');
        // A negative position is turned into an index from the start: for "A.B.C", -1 becomes 2
        // and gives "C", while -4 becomes -1 and gives "".
        if (position < 0)
            position += segments.Length;

        // A position out of range yields "" rather than throwing, and each part is trimmed, so "A
        // . B" at -1 gives "B".
        return position >= 0 && position < segments.Length ? segments[position].Trim() : "";
    }
}
