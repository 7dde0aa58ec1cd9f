using System.IO;

/// <summary>Indentation and generated names of the first pass, which rewrites C# into the C# that the later passes read.</summary>
internal static class IndentingCSharp
{
    /// <summary>One level of indentation in the lines the first pass writes.</summary>
    public static string Indent => Options.Formatting.INDENT;

    /// <summary>A new temporary variable name, unique within the conversion (as the main pass names its temporaries).</summary>
    public static string TempVariableName => OutputText.NewTempVariable;

    /// <summary>
    /// Makes the indentation of a source line plain: a byte order mark is dropped, and white space other than spaces and
    /// tabs (no-break spaces, form feeds, vertical tabs...) becomes a space. The rest of the line is left as it is, since a
    /// multi-line string literal may continue on the next line.
    /// </summary>
    public static void NormalizeLine(ref string line)
    {
        if (line.Length == 0)
            return;

        // A byte order mark can only be the first character, so only that one is checked.
        if (line[0] == '\uFEFF')
            line = line.Substring(1);

        int length = 0;
        bool changed = false;
        while (length < line.Length && char.IsWhiteSpace(line[length]))
        {
            if (line[length] != ' ' && line[length] != '\t')
                changed = true;

            length++;
        }

        // A line whose indentation is already only spaces and tabs is returned unchanged, without
        // copying it.
        if (!changed)
            return;

        char[] indentation = line.Substring(0, length).ToCharArray();
        for (int i = 0; i < indentation.Length; i++)
        {
            // Each other white-space character becomes exactly one space, so the indentation keeps
            // its character count, e.g. a form feed then a tab becomes a space then a tab.
            if (indentation[i] != '\t')
                indentation[i] = ' ';
        }

        line = new string(indentation) + line.Substring(length);
    }

    /// <summary>
    /// The result of a file whose conversion stopped because a preprocessor directive splits one of its statements:
    /// a note saying so, followed by that statement, both as comments.
    /// </summary>
    public static string GetUnconvertedResult(string line, string filePath)
    {
        // Backslashes become '/' so Path.GetFileName finds the name whichever separator the path
        // uses.
        string fileName = string.IsNullOrEmpty(filePath) ? "The code" : "'" + Path.GetFileName(filePath.Replace('\\', '/')) + "'";
        string marker = CommentsConverter.CommentMarker;

        // The note and the statement are joined with "\r\n"; the statement is trimmed so it
        // follows the marker directly.
        return marker + " TODO TASK: " + fileName + " was not converted: a preprocessor directive splits the following statement:"
            + "\r\n" + marker + " " + line.Trim();
    }
}
