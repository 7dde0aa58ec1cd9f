/// <summary>The compiler directives of the first pass that only steer the C# compiler and have no meaning in Python.</summary>
internal static class PragmaConverter
{
    private static readonly HashSet<string> CompilerOnlyDirectives = new HashSet<string>(StringComparer.Ordinal)
    {
        "pragma", "nullable", "line"
    };

    /// <summary>
    /// Empties a <c>#pragma</c> (warning and checksum), <c>#nullable</c> or <c>#line</c> directive line: the converted code
    /// has nothing to say to a compiler. Other directives (<c>#region</c>, <c>#warning</c>, <c>#error</c>...) are left
    /// for the main pass, which makes them comments.
    /// </summary>
    public static void ConvertPragma(ref string line)
    {
        string text = line.Trim();
        // The line is trimmed first, so indented directives count too.
        if (!text.StartsWith('#'))
            return;

        int nameStart = 1;
        while (nameStart < text.Length && char.IsWhiteSpace(text[nameStart]))
            nameStart++;

        int nameEnd = nameStart;
        while (nameEnd < text.Length && char.IsLetter(text[nameEnd]))
            nameEnd++;

        if (CompilerOnlyDirectives.Contains(text.Substring(nameStart, nameEnd - nameStart)))
            line = "";
    }
}
