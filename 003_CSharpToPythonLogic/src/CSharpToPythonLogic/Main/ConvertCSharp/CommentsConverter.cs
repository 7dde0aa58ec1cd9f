/// <summary>
/// Comments in the first pass (see <see cref="LineComments"/>): its input and its output are still C#, so both use "//";
/// the final pass turns the marker into Python's "#".
/// </summary>
internal static class CommentsConverter
{
    /// <summary>The line comment marker of the source code.</summary>
    public const string SourceCommentMarker = LineComments.Marker;

    /// <summary>The line comment marker of the pass's output.</summary>
    public const string CommentMarker = LineComments.Marker;

    public static void ExtractComment(ref string line, out string comment) => LineComments.SplitComment(ref line, out comment);

    public static string CommentOut(string line) => LineComments.CommentOut(line);

    /// <summary>
    /// The line commented out with the marker in the first column, so that the line keeps its text (and indentation)
    /// after the marker. Blank and ignored lines stay as they are.
    /// </summary>
    public static string CommentOutLine(string line)
    {
        if (string.IsNullOrWhiteSpace(line) || line == "ignore")
            return line;

        // The marker goes in column 0, before the indentation: "    x;" gives "//    x;".
        return CommentMarker + line;
    }

    /// <summary>The index of the "//" that starts the line's comment (outside literals and block comments); -1 if none.</summary>
    public static int IndexOfLineComment(string line)
    {
        int i = 0;
        // The loop stops one character before the end because a marker is two characters long.
        while (i + 1 < line.Length)
        {
            // Literals are skipped whole, so the "//" in "a//b" does not start a comment.
            int literalEnd = LineScanner.ClosingDelimiterIndex(line, i);
            if (literalEnd > -1)
            {
                i = literalEnd + 1;
                continue;
            }

            if (line[i] == '/' && line[i + 1] == '/')
                return i;

            if (line[i] == '/' && line[i + 1] == '*')
            {
                int close = line.IndexOf("*/", i + 2, StringComparison.Ordinal);
                // A block comment left open takes the rest of the line, so no line comment
                // follows.
                if (close == -1)
                    return -1;

                i = close + 2;
                continue;
            }

            i++;
        }

        return -1;
    }
}
