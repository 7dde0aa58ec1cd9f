/// <summary>Using directives and the attributes in front of declarations, for the analysis passes.</summary>
internal static class UsingParser
{
    /// <summary>Removes the attribute sections the text starts with and returns them in <paramref name="attribute"/>.</summary>
    public static void ExtractAttribute(ref string text, out string attribute)
    {
        // The attribute sections are taken off the front of text, so text afterwards starts at the
        // declaration itself.
        CSToPyLogic.RemoveAttributes(ref text, out List<string> attributeBlocks);
        // The sections are joined with nothing between them; when there are none, attribute is
        // empty.
        attribute = string.Concat(attributeBlocks);
    }

    /// <summary>
    /// Reads a using directive: <c>using System.Text;</c>, <c>using static System.Math;</c>, <c>using Alias = Some.Type;</c>,
    /// each possibly <c>global</c>. <paramref name="skipLine"/> is true for a using statement or declaration (not a directive).
    /// The line loses its <c>global</c> modifier.
    /// </summary>
    public static void ParseUsing(ref string line, out string importedNamespace, out string alias, out bool isStaticImport, out bool skipLine)
    {
        importedNamespace = "";
        alias = "";
        isStaticImport = false;
        // skipLine starts true, so every early return below reports the line as not being a using
        // directive.
        skipLine = true;

        string indent = LineScanner.Indentation(line);
        string text = CommentParsing.SplitComments(line, out _).Trim();
        if (LineScanner.OccursAt(text, 0, "global using ", false, true))
        {
            text = text.Substring("global ".Length);
            // The line is rebuilt from the comment-free text, so a trailing comment on a global
            // using is dropped along with the modifier.
            line = indent + text;
        }
        if (!LineScanner.OccursAt(text, 0, "using ", false, true))
            return;
        string directive = text.Substring("using".Length).Trim().TrimEnd(';').TrimEnd();
        // "using (" starts a using statement and "using var" a using declaration; neither is a
        // directive.
        if (directive.StartsWith('(') || LineScanner.OccursAt(directive, 0, "var ", false, true))
            return;
        if (LineScanner.OccursAt(directive, 0, "static ", false, true))
        {
            isStaticImport = true;
            directive = directive.Substring("static".Length).Trim();
        }
        int equalsIndex = LineScanner.IndexOfToken(directive, "=", 0, true);
        if (equalsIndex > -1)
        {
            alias = directive.Substring(0, equalsIndex).Trim();
            directive = directive.Substring(equalsIndex + 1).Trim();
            // An alias must be one plain identifier. "A.B = X" is rejected, with alias already set
            // but skipLine still true.
            if (!IdentifierScanning.IsIdentifierOrDottedName(alias) || alias.IndexOf('.') > -1)
                return;
        }
        if (directive.Length == 0 || !TypeNameParser.IsTypeName(directive))
            return;
        importedNamespace = directive;
        skipLine = false;
    }
}
