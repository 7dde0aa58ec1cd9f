/// <summary>Declarations in logical lines: variable declarations, the types they start with, and the blocks they open.</summary>
internal static class DeclarationParsing
{
    /// <summary>
    /// Each modifier is matched with a trailing space, so a name such as "constant" is not taken
    /// for "const".
    /// </summary>
    private static readonly string[] LocalModifiers = { "const", "readonly", "ref", "scoped", "static", "using", "await", "volatile" };

    /// <summary>The index of the line with the '{' that opens the block of the declaration at <paramref name="lineIndex"/>; -1 if it has none.</summary>
    public static int GetBlockStartIndex(IReadOnlyList<string> lines, int lineIndex) => BlockFinder.GetBlockStartIndex(lines, lineIndex);

    /// <summary>The index of the first line at or after <paramref name="startIndex"/> that holds code; -1 if none.</summary>
    public static int NextCodeLineIndex(IReadOnlyList<string> lines, int startIndex, bool skipDirectives) => BlockFinder.NextCodeLineIndex(lines, startIndex, skipDirectives);

    public static string GetNonGenericName(string typeName) => TypeNameParser.GetNonGenericName(typeName);

    public static void SplitGenericType(string type, out string name, out string typeArguments) => TypeNameParser.SplitGenericType(type, out name, out typeArguments);

    /// <summary>The type that starts at <paramref name="startIndex"/> (-1: the start of the text), e.g. <c>List&lt;int&gt;</c> in <c>List&lt;int&gt; x</c>.</summary>
    public static string GetTypeAtStart(string text, int startIndex, TypeParseOptions options) => TypeNameParser.GetTypeAt(text, startIndex);

    /// <summary>The expression that ends just before <paramref name="index"/>, trimmed.</summary>
    public static string GetExpressionBefore(string text, int index, TypeParseOptions options) => Extract.Before(text, index, Precedence.None).Trim();

    /// <summary>
    /// Whether the statement declares variables (<c>int x = 1;</c>, <c>var (a, b) = ...</c> is not one, <c>(int, string) t;</c> is);
    /// <paramref name="hasTupleType"/> tells whether the declared type is a tuple.
    /// </summary>
    public static bool IsVariableDeclaration(string statement, out bool hasTupleType)
    {
        hasTupleType = false;
        string text = statement.Trim().TrimEnd(';').TrimEnd();
        int equalsIndex = LineScanner.IndexOfToken(text, "=", 0, true);
        // Only an '=' at nesting depth 0 ends the declaration part; one inside brackets or
        // parentheses is passed over.
        while (equalsIndex > -1 && BracketMatcher.NestingDepth(text, equalsIndex) > 0)
            equalsIndex = LineScanner.IndexOfToken(text, "=", equalsIndex + 1, true);
        string declaration = equalsIndex > -1 ? text.Substring(0, equalsIndex).TrimEnd() : text;

        bool removedModifier = true;
        // Repeats until no modifier is left, so they may come in any order: "static readonly int
        // x" leaves "int x".
        while (removedModifier)
        {
            removedModifier = false;
            foreach (string modifier in LocalModifiers)
            {
                if (LineScanner.OccursAt(declaration, 0, modifier + " ", false, true))
                {
                    declaration = declaration.Substring(modifier.Length).TrimStart();
                    removedModifier = true;
                }
            }
        }

        int typeEnd = TypeNameParser.ReadType(declaration, 0);
        // Nothing read as a type means the statement does not start with one.
        if (typeEnd == 0)
            return false;
        string type = declaration.Substring(0, typeEnd);
        // Tuple types, which start with '(', skip the type-name check.
        if (!type.StartsWith('(') && !TypeNameParser.IsTypeName(type))
            return false;
        string names = declaration.Substring(typeEnd).Trim();
        // A type with no name after it, such as a bare call or expression, is not a declaration.
        if (names.Length == 0)
            return false;
        string firstName = LineScanner.SplitOutsideLiterals(names, ',', true)[0];
        // The first declared name must be a plain identifier; a dotted name makes this no
        // declaration.
        if (!IdentifierScanning.IsIdentifierOrDottedName(firstName) || firstName.IndexOf('.') > -1)
            return false;
        hasTupleType = type.StartsWith('(');
        return true;
    }
}
