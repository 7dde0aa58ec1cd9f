/// <summary>
/// Finds blocks in the lines of a file: whether a line opens a block, the line with its '{' and the line with its
/// closing '}', lines within a block; and comments blocks out. Braces count only outside literals and comments.
/// </summary>
internal static class BlockFinder
{
    /// <summary>Whether the next code line after <paramref name="lineIndex"/> starts with the '{' of a block that <paramref name="line"/> opens.</summary>
    public static bool NextLineStartsBlock(string line, IReadOnlyList<string> lines, int lineIndex) => NextLineStartsBlock(line, lines, lineIndex, out _);

    /// <summary>
    /// Whether the next code line after <paramref name="lineIndex"/> starts with the '{' of a block that <paramref name="line"/> opens;
    /// <paramref name="blockStart"/> is the index of that line (-1 if none). A line that ends a statement opens no block.
    /// </summary>
    public static bool NextLineStartsBlock(string line, IReadOnlyList<string> lines, int lineIndex, out int blockStart)
    {
        blockStart = -1;
        string code = CommentParsing.SplitComments(line, out _);
        // A line ending in ';' is a finished statement, so a '{' on the next line opens a separate
        // scope block.
        if (code.EndsWith(';'))
            return false;
        int next = NextCodeLineIndex(lines, lineIndex + 1, false);
        if (next > -1 && lines[next].TrimStart().StartsWith('{'))
        {
            blockStart = next;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Whether <paramref name="line"/> (at <paramref name="lineIndex"/>) opens a block: a '{' on the line itself, or on the next code line.
    /// Braces of an initializer after '=' do not count; a lambda ('=&gt;') at the end of the line may open a block.
    /// </summary>
    internal static bool HasBlock(string line, IReadOnlyList<string> lines, int lineIndex)
    {
        string code = CommentParsing.SplitComments(line, out _);
        // Only an '=' at nesting depth 0 counts, so a default parameter value such as (int a = 1)
        // does not start an initializer.
        int equalsIndex = LineScanner.IndexOfToken(code, "=", 0, true);
        while (equalsIndex > -1 && BracketMatcher.NestingDepth(code, equalsIndex) > 0)
            equalsIndex = LineScanner.IndexOfToken(code, "=", equalsIndex + 1, true);
        string declaration = equalsIndex > -1 ? code.Substring(0, equalsIndex) : code;
        // A brace before the top-level '=' opens a block. For example, int P { get; set; } = 5
        // counts through its accessor braces.
        if (LineScanner.IndexOf(declaration, '{', 0) > -1)
            return true;
        if (code.EndsWith(';'))
            return false;
        // After an '=', a '{' on the next line belongs to an initializer unless the line ends in
        // "=>".
        if (equalsIndex > -1 && !code.EndsWith("=>", StringComparison.Ordinal))
            return false;
        return NextLineStartsBlock(code, lines, lineIndex, out _);
    }

    /// <summary>The index of the line with the '{' that opens the block of the declaration at <paramref name="lineIndex"/>; -1 if it has none.</summary>
    internal static int GetBlockStartIndex(IReadOnlyList<string> lines, int lineIndex)
    {
        if (lineIndex < 0 || lineIndex >= lines.Count)
            return -1;
        if (LineScanner.IndexOf(CommentParsing.SplitComments(lines[lineIndex], out _), '{', 0) > -1)
            return lineIndex;
        NextLineStartsBlock(lines[lineIndex], lines, lineIndex, out int blockStart);
        return blockStart;
    }

    /// <summary>
    /// The index of the line whose '}' closes the first block that opens at or after <paramref name="startIndex"/> (the block's header
    /// or its '{' line); -1 if no block opens there or it is not closed.
    /// </summary>
    public static int GetBlockEndIndex(IReadOnlyList<string> lines, int startIndex)
    {
        if (startIndex < 0)
            return -1;
        int depth = 0;
        bool opened = false;
        for (int i = startIndex; i < lines.Count; i++)
        {
            string line = lines[i];
            // Lines holding just "ignore" are skipped like blank and comment lines.
            if (line == "ignore" || string.IsNullOrWhiteSpace(line) || CommentParsing.IsCommentLine(line))
                continue;
            string code = CommentParsing.SplitComments(line, out _);
            // After the start line, the first code line before any '{' must open the block (or be
            // a directive); otherwise the start line has no block.
            if (!opened && i > startIndex && !code.TrimStart().StartsWith('{') && !code.TrimStart().StartsWith('#'))
                return -1;
            bool[] literal = LineScanner.LiteralMask(code);
            for (int j = 0; j < code.Length; j++)
            {
                if (literal[j])
                    continue;
                if (code[j] == '{')
                {
                    depth++;
                    opened = true;
                }
                else if (code[j] == '}')
                {
                    depth--;
                    // More '}' than '{' means the search started inside a block, which gives -1.
                    if (depth < 0)
                        return -1;
                    if (opened && depth == 0)
                        return i;
                }
            }
            // A statement ending in ';' before any brace opens no block.
            if (!opened && code.EndsWith(';'))
                return -1;
        }
        return -1;
    }

    public static int FindBlockEnd(IReadOnlyList<string> lines, int headerIndex) => GetBlockEndIndex(lines, headerIndex);

    /// <summary>
    /// The index of the first line at or after <paramref name="startIndex"/> that holds code: not blank, not a comment line,
    /// not an ignored line and, with <paramref name="skipDirectives"/>, not a preprocessor directive; -1 if none.
    /// </summary>
    internal static int NextCodeLineIndex(IReadOnlyList<string> lines, int startIndex, bool skipDirectives)
    {
        for (int i = Math.Max(startIndex, 0); i < lines.Count; i++)
        {
            string trimmed = lines[i].Trim();
            if (trimmed.Length == 0 || trimmed == "ignore" || CommentParsing.IsCommentLine(trimmed))
                continue;
            if (skipDirectives && trimmed.StartsWith('#'))
                continue;
            return i;
        }
        return -1;
    }

    /// <summary>
    /// Looks for a line holding <paramref name="text"/> in the block that starts at <paramref name="startIndex"/> (the '{' line, or blank,
    /// comment and directive lines before it), up to the block's closing brace. The text must start the line with
    /// <paramref name="atLineStart"/>, and be a whole word elsewhere on it without. Lines of nested blocks count with
    /// <paramref name="searchNestedBlocks"/>. The search stops at a line holding <paramref name="stopText"/> (if not empty).
    /// </summary>
    public static bool FindLine(IReadOnlyList<string> lines, string text, int startIndex, bool searchNestedBlocks, bool atLineStart, out int foundIndex, string stopText, bool ignoreCase)
    {
        foundIndex = -1;
        int depth = 0;
        bool opened = false;
        for (int i = Math.Max(startIndex, 0); i < lines.Count; i++)
        {
            string line = lines[i];
            if (line == "ignore" || string.IsNullOrWhiteSpace(line) || CommentParsing.IsCommentLine(line))
                continue;
            string code = CommentParsing.SplitComments(line, out _).Trim();
            // Directives are passed over only before the opening '{'; inside the block they are
            // searched like code.
            if (!opened && code.StartsWith('#'))
                continue;
            // The stop text is checked before the match, so a line holding both gives false.
            if (stopText.Length > 0 && LineScanner.IndexOf(code, stopText, 0, !ignoreCase) > -1)
                return false;
            // Matching happens before this line's braces are counted. The '{' line is therefore
            // checked at depth 0, and direct block lines at depth 1.
            if (depth <= 1 || searchNestedBlocks)
            {
                bool matches = atLineStart ? LineScanner.OccursAt(code, 0, text, false, !ignoreCase) : ContainsText(code, text, ignoreCase);
                if (matches)
                {
                    foundIndex = i;
                    return true;
                }
            }
            // The first code line must be the block's '{'; otherwise there is no block to search.
            if (!opened && !code.StartsWith('{'))
                return false;
            bool[] literal = LineScanner.LiteralMask(code);
            for (int j = 0; j < code.Length; j++)
            {
                if (literal[j])
                    continue;
                if (code[j] == '{')
                {
                    depth++;
                    opened = true;
                }
                else if (code[j] == '}')
                    depth--;
            }
            // The line whose '}' closes the block ends the search.
            if (opened && depth <= 0)
                return false;
        }
        return false;
    }

    /// <summary>
    /// Comments out <paramref name="line"/> (the current text of the line at <paramref name="lineIndex"/>) and, if it opens a block,
    /// every line of that block up to its closing brace.
    /// </summary>
    public static void CommentOutBlock(ref string line, List<string> lines, int lineIndex)
    {
        // HasBlock must run before the line is commented out, because the commented line no longer
        // shows its braces.
        bool hasBlock = HasBlock(line, lines, lineIndex);
        line = CommentParsing.CommentOut(line);
        if (hasBlock)
            CommentOutBlockBody(lines, lineIndex);
    }

    /// <summary>Comments out the line at <paramref name="lineIndex"/> and the block it opens.</summary>
    public static void CommentOutBlock(List<string> lines, int lineIndex)
    {
        if (lineIndex < 0 || lineIndex >= lines.Count)
            return;
        string line = lines[lineIndex];
        CommentOutBlock(ref line, lines, lineIndex);
        lines[lineIndex] = line;
    }

    /// <summary>Comments out the block that the line at <paramref name="headerIndex"/> opens, the header itself excepted.</summary>
    internal static void CommentOutBlockBody(List<string> lines, int headerIndex)
    {
        int endIndex = GetBlockEndIndex(lines, headerIndex);
        // When the block end is -1 the loop does not run, so only the header gets commented.
        for (int i = headerIndex + 1; i <= endIndex; i++)
            lines[i] = CommentParsing.CommentOut(lines[i]);
    }

    /// <summary>Comments out a statement with a block lambda that cannot be converted, with the lambda's block.</summary>
    public static void MarkBlockLambda(ref string line, List<string> lines, int lineIndex) => CommentOutBlock(ref line, lines, lineIndex);

    /// <summary>The number of '{' minus the number of '}' in the code (literals skipped).</summary>
    internal static int BraceBalance(string code)
    {
        int balance = 0;
        bool[] literal = LineScanner.LiteralMask(code);
        for (int i = 0; i < code.Length; i++)
        {
            if (literal[i])
                continue;
            if (code[i] == '{')
                balance++;
            else if (code[i] == '}')
                balance--;
        }
        return balance;
    }

    private static bool ContainsText(string code, string text, bool ignoreCase)
    {
        // Text with identifier characters at both ends must match a whole word ("if" does not
        // match "ifx"); any other text, such as "#if", matches as a substring.
        bool isWord = text.Length > 0 && IdentifierScanning.IsIdentifierChar(text[0]) && IdentifierScanning.IsIdentifierChar(text[text.Length - 1]);
        return isWord ? LineScanner.IndexOfWord(code, text, 0, !ignoreCase) > -1 : LineScanner.IndexOf(code, text, 0, !ignoreCase) > -1;
    }
}
