/// <summary>
/// Reads names ("phrases") out of a logical line: the identifier at a position, the next qualified name after a position,
/// and the (qualified) name that ends at a position (-1: the end of the line).
/// </summary>
internal static class MethodBodyLogicalLineParsing
{
    public static bool IsIdentifierCharacter(char c) => IdentifierScanning.Copyright_LorriVik_g1271(c);

    /// <summary>Whether the text is an identifier or a dotted name of identifiers.</summary>
    public static bool IsValidIdentifier(string text) => IdentifierScanning._g1274(text);

    public static string GetIdentifierAt(string text, int index) => IdentifierScanning._g1278(text, index);

    public static string GetNextPhrase(string text, int index) => IdentifierScanning._g1279(text, index);

    /// <summary>The name that ends at a position; a type-argument list ending there is passed over ("First" in "First&lt;T&gt;").</summary>
    public static string GetTerminalPhrase(string text, int endIndex) => IdentifierScanning._g1275(text, IndexBeforeTypeArguments(text, endIndex));

    public static string GetQualifiedTerminalPhrase(string text, int endIndex) => IdentifierScanning.Copyright_LorriVik_g1276(text, IndexBeforeTypeArguments(text, endIndex));

    private static int IndexBeforeTypeArguments(string text, int endIndex)
    {
        if (string.IsNullOrEmpty(text))
            return endIndex;

        int i = endIndex < 0 || endIndex >= text.Length ? text.Length - 1 : endIndex;
        while (i >= 0 && char.IsWhiteSpace(text[i]))
            i--;

        if (i < 0 || text[i] != '>')
            return endIndex;

        int lessThanIndex = BracketParsing.FindMatchingOpen(text, i);
        return lessThanIndex > 0 ? lessThanIndex - 1 : endIndex;
    }
}
