/// <summary>
/// Reads names ("phrases") out of a logical line: the identifier at a position, the next qualified name after a position,
/// and the (qualified) name that ends at a position (-1: the end of the line).
/// </summary>
internal static class MethodBodyLogicalLineParsing
{
    public static bool IsIdentifierCharacter(char c) => IdentifierScanning.IsIdentifierChar(c);

    /// <summary>Whether the text is an identifier or a dotted name of identifiers.</summary>
    public static bool IsValidIdentifier(string text) => IdentifierScanning.IsIdentifierOrDottedName(text);

    public static string GetIdentifierAt(string text, int index) => IdentifierScanning.IdentifierAt(text, index);

    public static string GetNextPhrase(string text, int index) => IdentifierScanning.QualifiedIdentifierAt(text, index);

    /// <summary>The name that ends at a position; a type-argument list ending there is passed over ("First" in "First&lt;T&gt;").</summary>
    public static string GetTerminalPhrase(string text, int endIndex) => IdentifierScanning.IdentifierBefore(text, IndexBeforeTypeArguments(text, endIndex));

    public static string GetQualifiedTerminalPhrase(string text, int endIndex) => IdentifierScanning.QualifiedIdentifierBefore(text, IndexBeforeTypeArguments(text, endIndex));

    private static int IndexBeforeTypeArguments(string text, int endIndex)
    {
        if (string.IsNullOrEmpty(text))
            return endIndex;

        // An endIndex below 0 or past the end means the last character; trailing white space is
        // skipped.
        int i = endIndex < 0 || endIndex >= text.Length ? text.Length - 1 : endIndex;
        while (i >= 0 && char.IsWhiteSpace(text[i]))
            i--;

        // Without a closing '>', the original endIndex comes back unchanged, -1 included.
        if (i < 0 || text[i] != '>')
            return endIndex;

        int lessThanIndex = BracketParsing.FindMatchingOpen(text, i);
        // "First<T>" with endIndex -1: '>' at 7, '<' at 5, so the name ends at 4. A '<' at index 0
        // leaves no name before it, so endIndex is kept.
        return lessThanIndex > 0 ? lessThanIndex - 1 : endIndex;
    }
}
