/// <summary>
/// Statements and the blocks they belong to: splitting a line that holds more than one statement, joining a statement that
/// continues on the next lines, and giving the embedded statement of an <c>if</c>, <c>else</c>, loop, <c>using</c>, <c>lock</c>
/// or <c>fixed</c> header braces, so that every block of the converted code is braced.
/// </summary>
internal static class StatementBlocks
{
    /// <summary>
    /// "for" does not match "foreach", since StartsWithWord requires a word boundary. The first
    /// entry that starts the code decides.
    /// </summary>
    private static readonly string[] HeaderKeywords = { "if", "else if", "while", "for", "foreach", "await foreach", "using", "await using", "lock", "fixed" };

    /// <summary>Whether the statement at <paramref name="lineIndex"/> is the embedded statement of a header that has no braces.</summary>
    public static bool NeedsBraces(List<string> lines, int lineIndex)
    {
        // A line that starts with '{' already is a block.
        if (lineIndex < 0 || lineIndex >= lines.Count || lines[lineIndex].TrimStart().StartsWith('{'))
            return false;
        // Blank, "ignore", comment and directive lines are skipped when looking for the header.
        int previous = PreviousCodeLineIndex(lines, lineIndex - 1);
        return previous > -1 && IsBracelessHeader(CommentParsing.SplitComments(lines[previous], out _).Trim());
    }

    /// <summary>Gives the embedded statement of the header <paramref name="line"/> (at <paramref name="lineIndex"/>) braces if it has none.</summary>
    public static void ConvertEmbeddedStatements(ref string line, List<string> lines, ref int lineIndex)
    {
        AddBraces(line, lines, lineIndex);
    }

    /// <summary>
    /// Splits <paramref name="line"/> after <paramref name="splitIndex"/>: the line keeps the first part and the rest becomes the next line
    /// (indented after an opening brace or header, aligned with its brace when it starts with '}'); the rest takes the trailing comment.
    /// The new line counts in <paramref name="linesToSkip"/>, as its text has already had the line's first steps.
    /// </summary>
    public static void SplitLine(ref string line, int splitIndex, List<string> lines, int lineIndex, ref int linesToSkip, ref string comment, Stack<string> braceIndents)
    {
        // A split at or after the last character leaves nothing to move.
        if (splitIndex < 0 || splitIndex >= line.Length - 1)
            return;
        string first = line.Substring(0, splitIndex + 1).TrimEnd();
        string rest = line.Substring(splitIndex + 1).Trim();
        if (rest.Length == 0)
            return;

        string indent = LineScanner.Indentation(line);
        string restIndent;
        string firstCode = first.Trim();
        // A '}' lines up with the brace it closes (top of braceIndents), unless the first part
        // itself ends with '{', as in "{ }"; then it takes the line's indentation.
        if (rest.StartsWith('}'))
            restIndent = braceIndents.Count > 0 && !firstCode.EndsWith('{') ? braceIndents.Peek() : indent;
        else if (firstCode.EndsWith('{') || IsBracelessHeader(firstCode) || firstCode == "do" || firstCode == "else" || firstCode == "try" || firstCode == "finally" || firstCode.EndsWith(':'))
            restIndent = indent + LineScanner.IndentUnit;
        else
            restIndent = indent;

        line = first;
        // The trailing comment followed the end of the original line, so it moves with the rest.
        if (comment.Length > 0)
        {
            rest = rest + " " + CommentParsing.LINE_COMMENT + comment;
            comment = "";
        }
        lines.Insert(lineIndex + 1, restIndent + rest);
        // The caller skips the new line, so the line's first steps do not run on it a second time.
        linesToSkip++;
    }

    /// <summary>
    /// Joins each line with the lines that continue its statement: lines that start with a member access ('.', "?.") or with
    /// "&amp;&amp;", "||" or "??". Joined lines become "ignore"; comments of the joined lines move to the end.
    /// </summary>
    public static void JoinContinuedLines(List<string> lines)
    {
        bool inBlockComment = false;
        for (int i = 0; i < lines.Count; i++)
        {
            string line = lines[i];
            if (inBlockComment)
            {
                // The line that closes a block comment is skipped too; lines inside a comment are
                // never joined.
                if (line.IndexOf("*/", StringComparison.Ordinal) > -1)
                    inBlockComment = false;
                continue;
            }
            if (CommentParsing.UnclosedBlockCommentStart(line) > -1)
            {
                inBlockComment = true;
                continue;
            }
            string trimmed = line.Trim();
            if (trimmed.Length == 0 || trimmed == "ignore" || trimmed.StartsWith('#') || CommentParsing.IsCommentLine(trimmed))
                continue;

            string code = CommentParsing.SplitComments(line, out List<string> comments);
            // Lines that end with ';', '{' or '}' are complete; only unfinished lines take
            // continuations.
            if (code.EndsWith(';') || code.EndsWith('{') || code.EndsWith('}'))
                continue;
            bool joined = false;
            int next = i + 1;
            while (next < lines.Count)
            {
                string nextTrimmed = lines[next].Trim();
                // A continuation line that opens a block comment is not joined.
                if (!StartsContinuation(nextTrimmed) || CommentParsing.UnclosedBlockCommentStart(lines[next]) > -1)
                    break;
                string nextCode = CommentParsing.SplitComments(nextTrimmed, out List<string> nextComments);
                // Member access joins without a space ("x" + ".Foo()" gives "x.Foo()"); the
                // operators get one ("a" + "&& b" gives "a && b").
                code = code + (nextCode.StartsWith('.') || nextCode.StartsWith("?.", StringComparison.Ordinal) ? "" : " ") + nextCode;
                comments.AddRange(nextComments);
                lines[next] = "ignore";
                joined = true;
                next++;
            }
            if (joined)
                lines[i] = comments.Count > 0 ? code + " " + CommentParsing.LINE_COMMENT + string.Join(" ", comments) : code;
        }
    }

    /// <summary>
    /// Encloses the embedded statement of the header <paramref name="header"/> (at <paramref name="headerIndex"/>) in braces when it has none:
    /// '{' goes before it and '}' after its last line, both indented like the header.
    /// </summary>
    internal static void AddBraces(string header, List<string> lines, int headerIndex)
    {
        string code = CommentParsing.SplitComments(header, out _).Trim();
        if (!IsBracelessHeader(code))
            return;
        int statementIndex = BlockFinder.NextCodeLineIndex(lines, headerIndex + 1, false);
        if (statementIndex == -1 || lines[statementIndex].TrimStart().StartsWith('{'))
            return;
        string indent = LineScanner.Indentation(header);
        // The line is split before the end is found, so in "x = 1; y = 2;" only "x = 1;" goes into
        // the braces.
        SplitAfterFirstStatement(lines, statementIndex, indent);
        int endIndex = GetStatementEnd(lines, statementIndex);
        // '}' is inserted before '{' so that statementIndex and endIndex still point at the right
        // lines; inserting '{' first would shift endIndex by one.
        lines.Insert(endIndex + 1, indent + "}");
        lines.Insert(statementIndex, indent + "{");
    }

    /// <summary>
    /// Moves what follows the first statement of the line at <paramref name="lineIndex"/> to a line of its own when the line
    /// starts with a simple statement ("x = 1; else x = 2;"), so that the statement alone is the embedded statement; the moved
    /// code is indented with <paramref name="restIndent"/>.
    /// </summary>
    private static void SplitAfterFirstStatement(List<string> lines, int lineIndex, string restIndent)
    {
        string code = CommentParsing.SplitComments(lines[lineIndex], out List<string> comments).TrimEnd();
        string trimmed = code.Trim();
        // A statement that starts with else, do or a header is not split; GetStatementEnd then
        // finds its extent.
        if (StartsWithWord(trimmed, "else") || StartsWithWord(trimmed, "do"))
            return;
        foreach (string keyword in HeaderKeywords)
        {
            if (StartsWithWord(trimmed, keyword))
                return;
        }

        bool[] literal = LineScanner.LiteralMask(code);
        int depth = 0;
        for (int i = 0; i < code.Length - 1; i++)
        {
            // Characters inside literals are skipped, so the ';' in "s = \";\";" does not end the
            // statement.
            if (literal[i])
                continue;
            char c = code[i];
            // Only a ';' outside brackets ends the statement, so "for (;;)" and lambda bodies are
            // not split.
            if (c == '(' || c == '[' || c == '{')
                depth++;
            else if (c == ')' || c == ']' || c == '}')
                depth--;
            else if (c == ';' && depth == 0)
            {
                string rest = code.Substring(i + 1).Trim();
                if (rest.Length == 0)
                    return;
                lines[lineIndex] = code.Substring(0, i + 1);
                // The comments of the line go with the moved code.
                lines.Insert(lineIndex + 1, restIndent + rest + (comments.Count > 0 ? " " + CommentParsing.LINE_COMMENT + string.Join(" ", comments) : ""));
                return;
            }
        }
    }

    /// <summary>The index of the last line of the statement that starts at <paramref name="lineIndex"/>, with its block or embedded statement and any else, catch or finally part.</summary>
    internal static int GetStatementEnd(List<string> lines, int lineIndex)
    {
        string code = CommentParsing.SplitComments(lines[lineIndex], out _).Trim();
        int endIndex;
        if (IsBracelessHeader(code))
        {
            int statementIndex = BlockFinder.NextCodeLineIndex(lines, lineIndex + 1, false);
            if (statementIndex == -1)
                return lineIndex;
            // A header's embedded statement may itself be a header, as in "if (a) if (b) x;", so
            // its end is found recursively.
            endIndex = lines[statementIndex].TrimStart().StartsWith('{') ? BlockFinder.GetBlockEndIndex(lines, statementIndex) : GetStatementEnd(lines, statementIndex);
            if (endIndex == -1)
                return lineIndex;
        }
        else if (BlockFinder.HasBlock(lines[lineIndex], lines, lineIndex))
        {
            endIndex = BlockFinder.GetBlockEndIndex(lines, lineIndex);
            if (endIndex == -1)
                return lineIndex;
        }
        else
        {
            endIndex = lineIndex;
            int index = lineIndex;
            // A simple statement runs to the first line that ends with ';' or '}'; if none does,
            // only the line itself counts.
            while (!code.EndsWith(';') && !code.EndsWith('}'))
            {
                index = BlockFinder.NextCodeLineIndex(lines, index + 1, false);
                if (index == -1)
                    return lineIndex;
                code = CommentParsing.SplitComments(lines[index], out _).Trim();
                endIndex = index;
            }
            return endIndex;
        }

        int following = BlockFinder.NextCodeLineIndex(lines, endIndex + 1, false);
        if (following == -1)
            return endIndex;
        string followingCode = CommentParsing.SplitComments(lines[following], out _).Trim();
        // An if or else if takes a following else, a try or catch takes a catch or finally, and a
        // do takes its while, so "if (a) x; else y;" ends after y.
        bool continues = (StartsWithWord(code, "if") || StartsWithWord(code, "else if")) && StartsWithWord(followingCode, "else")
            || (StartsWithWord(code, "try") || StartsWithWord(code, "catch")) && (StartsWithWord(followingCode, "catch") || StartsWithWord(followingCode, "finally"))
            || StartsWithWord(code, "do") && StartsWithWord(followingCode, "while");
        return continues ? GetStatementEnd(lines, following) : endIndex;
    }

    /// <summary>Whether the code is a header whose embedded statement follows on the next line (no '{', no statement on the line).</summary>
    internal static bool IsBracelessHeader(string code)
    {
        // Only a bare "else" or "do" counts; "else x = 1;" already holds its statement.
        if (code == "else" || code == "do")
            return true;
        foreach (string keyword in HeaderKeywords)
        {
            if (!StartsWithWord(code, keyword))
                continue;
            int openParen = code.IndexOf('(', keyword.Length);
            // Text between the keyword and '(' means this is not a header, as in "using var s =
            // …".
            if (openParen == -1 || code.Substring(keyword.Length, openParen - keyword.Length).Trim().Length > 0)
                return false;
            // It is a header only when its ')' is the last character, so "if (a) x = 1;" and "if
            // (a) {" are not.
            return BracketMatcher.FindClose(code, openParen) == code.Length - 1;
        }
        return false;
    }

    private static bool StartsWithWord(string code, string word)
    {
        return code.StartsWith(word, StringComparison.Ordinal) && (code.Length == word.Length || !IdentifierScanning.IsIdentifierChar(code[word.Length]));
    }

    private static bool StartsContinuation(string trimmed)
    {
        // A line that starts with ".." is a range, not member access.
        return trimmed.StartsWith('.') && !trimmed.StartsWith("..", StringComparison.Ordinal)
            || trimmed.StartsWith("?.", StringComparison.Ordinal)
            || trimmed.StartsWith("&&", StringComparison.Ordinal)
            || trimmed.StartsWith("||", StringComparison.Ordinal)
            || trimmed.StartsWith("??", StringComparison.Ordinal);
    }

    private static int PreviousCodeLineIndex(List<string> lines, int startIndex)
    {
        // The start index is clamped, so a start past the end begins at the last line.
        for (int i = Math.Min(startIndex, lines.Count - 1); i >= 0; i--)
        {
            string trimmed = lines[i].Trim();
            if (trimmed.Length == 0 || trimmed == "ignore" || CommentParsing.IsCommentLine(trimmed) || trimmed.StartsWith('#'))
                continue;
            return i;
        }
        return -1;
    }
}
