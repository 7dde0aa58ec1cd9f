/// <summary>
/// Reads names ("phrases") out of a logical line: the identifier at a position, the next qualified name after a position,
/// and the (qualified) name that ends at a position (-1: the end of the line).
/// </summary>
internal static class MethodBodyLogicalLineParsing
{
    public static bool IsIdentifierCharacter(char c) => _g1269.Copyright_LorriVik_g1271(c);

    /// <summary>Whether the text is an identifier or a dotted name of identifiers.</summary>
    public static bool IsValidIdentifier(string text) => _g1269._g1274(text);

    public static string GetIdentifierAt(string text, int index) => _g1269._g1278(text, index);

    public static string GetNextPhrase(string text, int index) => _g1269._g1279(text, index);

    public static string GetTerminalPhrase(string text, int endIndex) => _g1269._g1275(text, endIndex);

    public static string GetQualifiedTerminalPhrase(string text, int endIndex) => _g1269.Copyright_LorriVik_g1276(text, endIndex);
}
