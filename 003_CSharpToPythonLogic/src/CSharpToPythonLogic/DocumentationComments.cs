/// <summary>The XML documentation comment lines (<c>///</c>) of the final pass that carry nothing for a Python comment.</summary>
internal static class DocumentationComments
{
    /// <summary>Elements whose tags only frame text: a line holding nothing but such a tag says nothing.</summary>
    private static readonly HashSet<string> FramingElements = new HashSet<string>(StringComparer.Ordinal)
    {
        "summary", "remarks", "value", "example", "para", "code", "list", "listheader", "item", "description", "term"
    };

    /// <summary>Elements whose closing tag, alone on its line, says nothing (the opening tag carries the label).</summary>
    private static readonly HashSet<string> LabeledElements = new HashSet<string>(StringComparer.Ordinal)
    {
        "param", "typeparam", "returns", "exception", "seealso", "permission"
    };

    /// <summary>
    /// True when the comment line (of <paramref name="lines"/>, at <paramref name="lineIndex"/>) is a documentation
    /// comment line to drop: one that holds only framing tags (<c>&lt;summary&gt;</c>, <c>&lt;/remarks&gt;</c>...), the
    /// closing tag of a labeled element (<c>&lt;/param&gt;</c>), an <c>&lt;inheritdoc/&gt;</c> or
    /// <c>&lt;include/&gt;</c> reference, or no text at the start or end of its comment block.
    /// </summary>
    public static bool SkipLine(List<string> lines, string line, int lineIndex)
    {
        if (!IsDocumentationLine(line))
            return false;

        // The content after "///", trimmed at both ends.
        string content = line.Trim().Substring(3).Trim();
        if (content.Length == 0)
        {
            bool previousIsDocumentation = lineIndex > 0 && IsDocumentationLine(lines[lineIndex - 1]);
            bool nextIsDocumentation = lineIndex + 1 < lines.Count && IsDocumentationLine(lines[lineIndex + 1]);
            // An empty documentation line is kept only when documentation lines lie on both sides
            // of it. At the start or end of a block it is dropped.
            return !previousIsDocumentation || !nextIsDocumentation;
        }

        int position = 0;
        while (position < content.Length)
        {
            // Any text outside a tag means the line carries something.
            if (content[position] != '<')
                return false;

            int tagEnd = content.IndexOf('>', position);
            // An unclosed tag keeps the line.
            if (tagEnd == -1)
                return false;

            string tag = content.Substring(position + 1, tagEnd - position - 1).Trim();
            bool isClosing = tag.StartsWith('/');
            string element = IdentifierScanning.IdentifierAt(tag.TrimStart('/'), 0);

            bool carriesNothing = FramingElements.Contains(element)
                || (isClosing && LabeledElements.Contains(element))
                || ((element == "inheritdoc" || element == "include") && tag.EndsWith('/'));
            if (!carriesNothing)
                return false;

            position = tagEnd + 1;
            while (position < content.Length && char.IsWhiteSpace(content[position]))
                position++;
        }

        return true;
    }

    /// <summary>A line that starts with "///" (and not with "////").</summary>
    internal static bool IsDocumentationLine(string line)
    {
        string text = line.TrimStart();
        // A "////" line is a commented-out comment, not documentation.
        return text.StartsWith("///", StringComparison.Ordinal) && !text.StartsWith("////", StringComparison.Ordinal);
    }
}
