using System.Text;

/// <summary>Tidying of converted type headers ("public sealed class Foo : Base" -> "class Foo(Base):").</summary>
internal static class CharClassCore
{
    /// <summary>
    /// Word comparison is ordinal, so only lower-case spellings count as modifiers.
    /// </summary>
    private static readonly HashSet<string> AlwaysRemovedModifiers = new HashSet<string>(StringComparer.Ordinal)
    {
        "public", "private", "protected", "internal", "file", "new", "unsafe", "extern", "sealed", "partial"
    };

    private static readonly HashSet<string> TypeKeywords = new HashSet<string>(StringComparer.Ordinal)
    {
        "class", "struct", "interface", "record", "enum", "delegate"
    };

    /// <summary>Collapses white space left by removed words, and removes spaces before '(', ')', ',' and ':' and after '('.</summary>
    public static void CleanUp(ref string declaration)
    {
        // Collapse first, so each gap is a single space and the loop below only has to decide
        // whether to keep that one space.
        LineScanner.CollapseWhiteSpace(ref declaration);

        string indentation = LineScanner.Indentation(declaration);
        string header = declaration.Substring(indentation.Length);
        // Spaces that the mask marks as inside a literal are always kept.
        bool[] literal = LineScanner.LiteralMask(header);
        StringBuilder result = new StringBuilder(header.Length);
        for (int i = 0; i < header.Length; i++)
        {
            char c = header[i];
            if (c == ' ' && !literal[i])
            {
                char next = i + 1 < header.Length ? header[i + 1] : '\0';
                // The previous character is read from the output, not the input. So "Foo( a , b )"
                // becomes "Foo(a, b)" and "class Foo : Base" becomes "class Foo: Base".
                char previous = result.Length > 0 ? result[result.Length - 1] : '\0';
                if (next == '(' || next == ')' || next == ',' || next == ':' || previous == '(')
                    continue;
            }

            result.Append(c);
        }

        declaration = indentation + result.ToString();
    }

    /// <summary>
    /// Removes the access and other modifiers that precede the type keyword of a type header; "static" is kept when
    /// keepStatic is true (static classes are then converted by the caller) and removed otherwise.
    /// </summary>
    public static void RemoveModifiers(ref string declaration, bool keepStatic)
    {
        string indentation = LineScanner.Indentation(declaration);
        int i = indentation.Length;
        StringBuilder kept = new StringBuilder();
        while (i < declaration.Length)
        {
            string word = IdentifierScanning.IdentifierAt(declaration, i);
            // The run of modifiers ends at the type keyword or where no identifier starts;
            // everything from there on is kept unchanged.
            if (word.Length == 0 || TypeKeywords.Contains(word))
                break;

            int wordStart = declaration.IndexOf(word, i, StringComparison.Ordinal);
            int wordEnd = wordStart + word.Length;
            // A word followed by anything but white space (e.g. "Foo<" or "Foo(") is not a
            // modifier, so scanning stops there.
            if (wordEnd < declaration.Length && !char.IsWhiteSpace(declaration[wordEnd]))
                break;

            // Words not in the removal set (e.g. "abstract") keep their order, each followed by
            // one space.
            if (!AlwaysRemovedModifiers.Contains(word) && (keepStatic || word != "static"))
                kept.Append(word).Append(' ');

            i = wordEnd;
            while (i < declaration.Length && char.IsWhiteSpace(declaration[i]))
                i++;
        }

        // E.g. "  public static partial class Foo" gives "  class Foo", or "  static class Foo"
        // when keepStatic is true.
        declaration = indentation + kept.ToString() + declaration.Substring(i);
    }
}
