using System.Text;

/// <summary>The last touches the final pass gives the whole converted file.</summary>
internal static class OutputFinalizer
{
    /// <summary>
    /// A line gets "pass" only if it starts with one of these words, as a whole identifier, and
    /// ends with ':'.
    /// </summary>
    private static readonly HashSet<string> BlockKeywords = new HashSet<string>(StringComparer.Ordinal)
    {
        "def", "class", "if", "elif", "else", "for", "while", "try", "except", "finally", "with", "async", "match", "case"
    };

    /// <summary>
    /// Finishes the converted code: the imports that the session's global usings stand for go first (those the code
    /// has not already), the console output calls the main pass marked become print calls, a block header whose block
    /// is empty gets "pass", trailing white space goes, no more than two blank lines stand together, and the code
    /// neither starts nor ends with blank lines. The lines of a multi-line (triple-quoted) string are left as they are.
    /// </summary>
    public static void Finish(ref string result)
    {
        List<string> lines = LineScanner.SplitLines(result);
        // Imports are inserted before the string scan so that endsInString indexes the same list
        // as the lines.
        AddGlobalImports(lines);

        bool[] endsInString = FindStringContinuations(lines);
        List<string> finished = new List<string>(lines.Count);
        List<bool> isText = new List<bool>(lines.Count);
        for (int i = 0; i < lines.Count; i++)
        {
            bool startsInString = i > 0 && endsInString[i - 1];
            // A line ending inside a string keeps its trailing white space, since that belongs to
            // the string's text.
            string line = endsInString[i] ? lines[i] : lines[i].TrimEnd();
            if (!startsInString)
                common.ConvertConsoleOutput(ref line);
            finished.Add(line);
            // isText marks lines that start inside a string; their blank lines are never counted
            // or collapsed.
            isText.Add(startsInString);

            // HasBlockBody reads the original lines, so an inserted "pass" never counts as a body.
            // A header with no code after it also gets "pass".
            if (!startsInString && !endsInString[i] && IsBlockHeader(line) && !HasBlockBody(lines, i))
            {
                finished.Add(LineScanner.Indentation(line) + LineScanner.IndentUnit + "pass");
                isText.Add(false);
            }
        }

        StringBuilder output = new StringBuilder(result.Length + 64);
        int blankLines = 0;
        for (int i = 0; i < finished.Count; i++)
        {
            string line = finished[i];
            // Blank code lines are only counted here and written before the next non-blank line.
            // Leading and trailing blanks are therefore dropped.
            if (line.Length == 0 && !isText[i])
            {
                blankLines++;
                continue;
            }

            if (output.Length > 0)
            {
                // Between code lines at most two blanks stay, so five become two. Before a line of
                // string text every blank stays, as it is part of the string.
                for (int blank = 0; blank < (isText[i] ? blankLines : Math.Min(blankLines, 2)); blank++)
                    output.Append("\r\n");
                // Lines are joined with "\r\n", and none comes before the first line.
                output.Append("\r\n");
            }

            output.Append(line);
            blankLines = 0;
        }

        result = output.ToString();
    }

    private static void AddGlobalImports(List<string> lines)
    {
        List<string> imports = new List<string>();
        foreach (string import in GlobalUsings.GetImportLines())
        {
            // Only an exact equal line counts as already present.
            if (!lines.Contains(import))
                imports.Add(import);
        }

        if (imports.Count == 0)
            return;

        // A blank line separates the added imports from the code.
        imports.Add("");
        lines.InsertRange(0, imports);
    }

    /// <summary>Whether the next code line after the header at <paramref name="headerIndex"/> is indented deeper than it.</summary>
    private static bool HasBlockBody(List<string> lines, int headerIndex)
    {
        int indentation = LineScanner.Indentation(lines[headerIndex]).Length;
        for (int i = headerIndex + 1; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            // Blank and comment lines are skipped, because only the next code line decides.
            if (text.Length == 0 || text.StartsWith('#'))
                continue;
            return LineScanner.Indentation(lines[i]).Length > indentation;
        }
        return false;
    }

    private static bool IsBlockHeader(string line)
    {
        string text = line.Trim();
        if (text.Length < 2 || !text.EndsWith(':'))
            return false;

        // The whole first identifier is compared, so "elif x:" is a header while "elsewhere:" is
        // not.
        if (!BlockKeywords.Contains(IdentifierScanning.IdentifierAt(text, 0)))
            return false;

        int colonIndex = text.Length - 1;
        // The final ':' must lie outside string literals and outside any open bracket.
        return !LineScanner.LiteralMask(text)[colonIndex] && BracketMatcher.NestingDepth(text, colonIndex) == 0;
    }

    /// <summary>For each line, whether it ends inside a triple-quoted string (so that the next line is the string's text).</summary>
    private static bool[] FindStringContinuations(List<string> lines)
    {
        bool[] endsInString = new bool[lines.Count];
        string openDelimiter = "";
        for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
        {
            string line = lines[lineIndex];
            int i = 0;
            while (i < line.Length)
            {
                char c = line[i];
                // Inside a triple-quoted string only a backslash escape or the same three quotes
                // matter; the other quote kind is text.
                if (openDelimiter.Length > 0)
                {
                    if (c == '\\')
                        i += 2;
                    else if (string.CompareOrdinal(line, i, openDelimiter, 0, 3) == 0)
                    {
                        openDelimiter = "";
                        i += 3;
                    }
                    else
                        i++;
                    continue;
                }

                // A '#' outside any string starts a comment, so the rest of the line is not
                // scanned.
                if (c == '#')
                    break;

                if (c == '"' || c == '\'')
                {
                    string triple = new string(c, 3);
                    if (string.CompareOrdinal(line, i, triple, 0, 3) == 0)
                    {
                        openDelimiter = triple;
                        i += 3;
                        continue;
                    }

                    // A single-quoted string is skipped to its closing quote on this line. An
                    // unclosed one ends with the line and is not carried over.
                    i++;
                    while (i < line.Length && line[i] != c)
                        i += line[i] == '\\' ? 2 : 1;
                }

                i++;
            }

            // The open delimiter carries over to the next line, so a string can span any number of
            // lines.
            endsInString[lineIndex] = openDelimiter.Length > 0;
        }
        return endsInString;
    }
}
