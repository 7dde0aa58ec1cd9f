using System.Text;

/// <summary>
/// Separates comments from C# code on a line; string and char literals (regular, verbatim, interpolated, raw) are code.
/// </summary>
internal static class CommentParsing
{
    /// <summary>The token that starts a comment line; the final pass turns it into the target language's comment.</summary>
    public const string LINE_COMMENT = "//";

    /// <summary>The token a line starts with when the whole line is a comment.</summary>
    public const string COMMENT_START = LINE_COMMENT;

    /// <summary>
    /// Removes the comments from the line and returns their text (without the comment tokens) in <paramref name="comment"/>.
    /// The code part keeps its string literals as they are and loses its trailing white space.
    /// </summary>
    public static void FilterStringsAndComments(ref string line, out string comment)
    {
        line = SplitComments(line, out List<string> comments);
        // Several comments on one line come back joined by a single space.
        comment = string.Join(" ", comments);
    }

    /// <summary>Comments a line out, keeping its indentation.</summary>
    public static string CommentOut(string line)
    {
        // An "ignore" line and a blank line come back as they are.
        if (string.IsNullOrWhiteSpace(line) || line == "ignore")
            return line;
        string trimmed = line.TrimStart();
        // Indentation stays in front of the token: "    x = 1;" becomes "    // x = 1;".
        return line.Substring(0, line.Length - trimmed.Length) + LINE_COMMENT + " " + trimmed;
    }

    /// <summary>Whether the line (after its indentation) is a comment line.</summary>
    public static bool IsCommentLine(string line)
    {
        string trimmed = line.TrimStart();
        return trimmed.StartsWith(LINE_COMMENT, StringComparison.Ordinal) || trimmed.StartsWith("/*", StringComparison.Ordinal);
    }

    /// <summary>
    /// Returns the code of the line without its comments (trailing white space removed) and the text of each comment.
    /// </summary>
    internal static string SplitComments(string line, out List<string> comments)
    {
        comments = new List<string>();
        // With no '/' there can be no comment, so the line is only trimmed.
        if (line.IndexOf('/') == -1)
            return line.TrimEnd();

        StringBuilder code = new StringBuilder(line.Length);
        int i = 0;
        while (i < line.Length)
        {
            char c = line[i];
            int literalEnd = LineScanner.ClosingDelimiterIndex(line, i);
            if (literalEnd > -1)
            {
                code.Append(line, i, literalEnd + 1 - i);
                i = literalEnd + 1;
            }
            else if (c == '/' && i + 1 < line.Length && line[i + 1] == '/')
            {
                // A line comment takes the rest of the line.
                comments.Add(line.Substring(i + 2).TrimEnd());
                break;
            }
            else if (c == '/' && i + 1 < line.Length && line[i + 1] == '*')
            {
                int close = line.IndexOf("*/", i + 2, StringComparison.Ordinal);
                if (close == -1)
                {
                    // A block comment not closed on this line takes the rest of the line.
                    comments.Add(line.Substring(i + 2).TrimEnd());
                    break;
                }
                comments.Add(line.Substring(i + 2, close - i - 2).Trim());
                i = close + 2;
            }
            else
            {
                code.Append(c);
                i++;
            }
        }
        return code.ToString().TrimEnd();
    }

    /// <summary>The index of a "/*" on the line that is not closed on it (outside literals, before any "//"); -1 if none.</summary>
    internal static int UnclosedBlockCommentStart(string line)
    {
        bool[] literal = LineScanner.LiteralMask(line);
        int open = -1;
        for (int i = 0; i + 1 < line.Length; i++)
        {
            if (literal[i])
                continue;
            // A "//" only ends the scan outside a block comment; inside one it is ignored.
            if (open == -1 && line[i] == '/' && line[i + 1] == '/')
                break;
            if (open == -1 && line[i] == '/' && line[i + 1] == '*')
            {
                open = i;
                i++;
            }
            else if (open > -1 && line[i] == '*' && line[i + 1] == '/')
            {
                open = -1;
                i++;
            }
        }
        return open;
    }
}
