/// <summary>Tidies a type declaration line before it is split into its name, type parameters, bases and constraints.</summary>
internal static class DeclarationCleaner
{
    /// <summary>
    /// Removes the attribute blocks before the declaration, a comment after it and what ends the line ("{", "{ }", ";"),
    /// and collapses the white space left behind (the indentation is kept).
    /// </summary>
    public static void Clean(ref string declaration)
    {
        string indentation = LineScanner.Indentation(declaration);
        string text = declaration.Trim();

        // Attributes are looked for only when the trimmed line starts with '['.
        if (text.StartsWith('['))
            AttributeRemover.RemoveAttributes(ref text);

        // The comment is split off first so that "class Foo { // x" ends in "{".
        LineComments.SplitComment(ref text, out _);

        // Endings can stack. For "class Foo { };" the first pass removes ";" and the second
        // removes "{ }".
        bool changed = true;
        while (changed)
        {
            string trimmed = text.TrimEnd();
            if (trimmed.EndsWith(';'))
                trimmed = trimmed.Substring(0, trimmed.Length - 1);
            else if (trimmed.EndsWith("{}", StringComparison.Ordinal) || trimmed.EndsWith("{ }", StringComparison.Ordinal))
                trimmed = trimmed.Substring(0, trimmed.LastIndexOf('{'));
            else if (trimmed.EndsWith('{'))
                trimmed = trimmed.Substring(0, trimmed.Length - 1);

            // The loop stops after a pass that removes nothing.
            changed = trimmed.Length != text.Length;
            text = trimmed.TrimEnd();
        }

        declaration = indentation + text.Trim();
        LineScanner.CollapseWhiteSpace(ref declaration);
    }
}
