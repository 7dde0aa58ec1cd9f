/// <summary>Qualified names in a line that start with the namespace being converted.</summary>
internal static class NamespacePrefixes
{
    /// <summary>
    /// Removes the namespace qualifier (and a "global::" before it) from names in the line that start with it,
    /// outside literals: with namespacePrefix "MyApp.Models", "new MyApp.Models.Person()" becomes "new Person()".
    /// The types of the code are given their Python paths by the steps after it; an except clause, converted before,
    /// names its type by its Python path already and is left as it is, as is the type of an isinstance() test that the
    /// "as" conversion wrote.
    /// </summary>
    public static void Remove(ref string line, string namespacePrefix)
    {
        if (string.IsNullOrEmpty(line) || string.IsNullOrEmpty(namespacePrefix) || line.TrimStart().StartsWith("except ", System.StringComparison.Ordinal))
            return;

        // Trimming and re-adding the dot makes "MyApp.Models" and "MyApp.Models." both search for
        // "MyApp.Models.".
        string qualifier = namespacePrefix.TrimEnd('.') + ".";
        int index = -1;
        while ((index = LineScanner.IndexOfWord(line, qualifier, index + 1, true)) > -1)
        {
            int after = index + qualifier.Length;
            // The qualifier must be followed by a name ('@' for a verbatim identifier). Otherwise
            // it is left as it is, as at the end of the line.
            if (after >= line.Length || !IdentifierScanning.IsIdentifierStart(line[after]) && line[after] != '@')
                continue;

            if (IsInstanceTestType(line, index))
                continue;

            int start = index;
            if (LineScanner.EndsAt(line, index - 1, "global::", false, true))
                start = index - "global::".Length;

            line = line.Remove(start, after - start);
            // The search restarts at the place the qualifier was removed from, so a qualifier that
            // follows directly is found too.
            index = start - 1;
        }
    }

    /// <summary>True when the name at <paramref name="index"/> is the type argument of an isinstance() call.</summary>
    private static bool IsInstanceTestType(string line, int index)
    {
        int open = BracketMatcher.EnclosingOpen(line, index, BracketType.Round);
        // Only the second argument, the one after the comma, is the type. The tested object in the
        // first argument loses its qualifier as usual.
        return open > 0 && LineScanner.EndsAt(line, open - 1, "isinstance", false, true) && LineScanner.PreviousNonSpaceChar(line, index - 1) == ',';
    }
}
