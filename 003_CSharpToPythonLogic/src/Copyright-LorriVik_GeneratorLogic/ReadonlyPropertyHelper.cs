/// <summary>
/// Read-only auto-properties of structures. Such a property ("public int X { get; }", "{ get; init; }", with or without
/// an initializer) is plain data that is set once: the analysis passes record it as a readonly field.
/// </summary>
internal static class ReadonlyPropertyHelper
{
    private static readonly HashSet<string> FieldModifiers = new HashSet<string>(StringComparer.Ordinal)
    {
        "public", "private", "protected", "internal", "static", "new", "unsafe", "required", "readonly"
    };

    private static readonly HashSet<string> PropertyOnlyModifiers = new HashSet<string>(StringComparer.Ordinal)
    {
        "virtual", "abstract", "override", "sealed", "extern", "partial"
    };

    /// <summary>
    /// Rewrites the auto-property declaration in <paramref name="line"/> as the equivalent readonly field declaration and
    /// sets <paramref name="kind"/> to a field declaration, when the property is declared in a structure, has only a getter
    /// (and possibly an init accessor) and is neither virtual, abstract, an override nor an explicit interface implementation.
    /// </summary>
    public static bool TryConvertToField(ref string line, ref LineKind kind, bool inStructure)
    {
        if (!inStructure)
            return false;

        int openBrace = LineScanner.IndexOf(line, '{', 0);
        int closeBrace = openBrace > -1 ? BracketMatcher.FindClose(line, openBrace) : -1;
        if (closeBrace == -1)
            return false;

        string accessors = BracketMatcher.Contents(line, openBrace, closeBrace).RemoveSpaces();
        // Spaces are removed before comparing, so "get; init;" matches. A setter, an accessor body
        // or an accessor modifier rejects the property.
        if (accessors != "get;" && accessors != "get;init;" && accessors != "init;get;")
            return false;

        string header = line.Substring(0, openBrace).TrimEnd();
        string initializer = line.Substring(closeBrace + 1).Trim();
        // After the accessors only nothing, ';' or an initializer may follow.
        if (initializer.Length > 0 && initializer != ";" && !initializer.StartsWith('='))
            return false;

        string indentation = LineScanner.Indentation(header);
        string declaration = header.Trim();
        int typeIndex = IndexAfterModifiers(declaration);
        string typeAndName = declaration.Substring(typeIndex).Trim();
        // The modifier scan stops at a property-only modifier, so "public override int X { get; }"
        // is rejected here.
        if (PropertyOnlyModifiers.Contains(IdentifierScanning.IdentifierAt(typeAndName, 0)))
            return false;

        string name = IdentifierScanning.IdentifierBefore(typeAndName, -1);
        string typeText = typeAndName.Substring(0, typeAndName.Length - name.Length).TrimEnd();
        // A type ending in '.' means an explicit interface implementation, e.g. "int IShape.Area".
        if (name.Length == 0 || typeText.Length == 0 || typeText.EndsWith('.'))
            return false;

        List<string> modifiers = new List<string>();
        foreach (string modifier in declaration.Substring(0, typeIndex).Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (modifier != "readonly")
                modifiers.Add(modifier);
        }
        // An existing "readonly" is removed above and added once at the end. "public int X { get;
        // init; } = 5;" becomes "public readonly int X = 5;".
        modifiers.Add("readonly");

        line = indentation + string.Join(" ", modifiers) + " " + typeAndName;
        if (initializer.StartsWith('='))
            line += " " + initializer.TrimEnd(';').TrimEnd() + ";";
        else
            line += ";";

        kind = LineKind.FieldDeclaration;
        return true;
    }

    /// <summary>The index of the type in a declaration, after its leading modifiers.</summary>
    private static int IndexAfterModifiers(string declaration)
    {
        int index = 0;
        while (index < declaration.Length)
        {
            string word = IdentifierScanning.IdentifierAt(declaration, index);
            if (word.Length == 0 || !FieldModifiers.Contains(word))
                break;

            // This moves past the modifier and the white space after it.
            index = declaration.IndexOf(word, index, StringComparison.Ordinal) + word.Length;
            while (index < declaration.Length && char.IsWhiteSpace(declaration[index]))
                index++;
        }

        return index;
    }
}
