/// <summary>Helpers of the symbol tables for declarations: local variables and the type of a parameter declaration.</summary>
internal static class DeclarationHelpers
{
    /// <summary>
    /// The match is ordinal, so a modifier with different case, such as "Ref", is not stripped.
    /// </summary>
    private static readonly HashSet<string> ParameterModifiers = new HashSet<string>(StringComparer.Ordinal)
    {
        "this", "ref", "out", "in", "params", "scoped", "readonly"
    };

    /// <summary>Removes the variables named <paramref name="name"/> from <paramref name="variables"/>.</summary>
    public static void RemoveVariable(string name, List<VariableSymbol> variables)
    {
        // Every entry with this name is removed. When there is none, nothing happens.
        variables.RemoveAll(variable => variable.Name == name);
    }

    /// <summary>The type of a parameter declaration without its modifiers: "int[]" for "params int[]", "T" for "ref readonly T".</summary>
    public static string GetTypeWithoutModifiers(string typeText)
    {
        string text = typeText.Trim();
        while (true)
        {
            string word = IdentifierScanning.IdentifierAt(text, 0);
            // Stripping stops at a word that is not a modifier, at a modifier not followed by
            // whitespace, or at a lone word. So "ref" alone comes back unchanged. "ref readonly T"
            // goes to "readonly T" and then to "T".
            if (word.Length == 0 || word.Length == text.Length || !ParameterModifiers.Contains(word) || !char.IsWhiteSpace(text[word.Length]))
                return text;

            text = text.Substring(word.Length).TrimStart();
        }
    }
}
