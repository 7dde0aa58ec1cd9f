/// <summary>Prepares the lines of a file for the analysis passes.</summary>
internal static class SourcePreparer
{
    /// <summary>
    /// Removes comments that span lines (<c>/* ... */</c>), keeping the code before and after them, and the trailing white space and
    /// zero-width spaces of every line, so that the passes see code lines and one-line comments only.
    /// </summary>
    public static void Prepare(List<string> lines)
    {
        bool inComment = false;
        for (int i = 0; i < lines.Count; i++)
        {
            // Zero-width spaces are trimmed after the white space, so both kinds are removed from
            // the end.
            string line = lines[i].TrimEnd().TrimEnd('\u200B');
            if (inComment)
            {
                int close = line.IndexOf("*/", StringComparison.Ordinal);
                if (close == -1)
                {
                    // Lines inside a comment become empty rather than being removed, so line
                    // indices keep matching the file.
                    lines[i] = "";
                    continue;
                }
                inComment = false;
                line = LineScanner.Indentation(line) + line.Substring(close + 2).TrimStart();
            }
            int open = CommentParsing.UnclosedBlockCommentStart(line);
            if (open > -1)
            {
                line = line.Substring(0, open).TrimEnd();
                inComment = true;
            }
            lines[i] = line;
        }
    }
}
