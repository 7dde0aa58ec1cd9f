/// <summary>Prepares a line for the analysis passes: attributes, spacing, using aliases and statements that continue on later lines.</summary>
internal static class LinePreprocessor
{
    private static readonly string[] TypeKeywords = { "class", "struct", "interface", "enum", "record", "delegate" };

    /// <summary>Removes the attribute sections the line starts with.</summary>
    public static void RemoveAttributes(ref string line) => AttributeParsing.RemoveAttributes(ref line);

    /// <summary>
    /// Collapses white space outside literals, writes <c>init</c> accessors as <c>set</c> accessors and drops the modifiers that do not
    /// change a declaration's meaning for the analysis (<c>volatile</c>, and <c>file</c> before a type declaration).
    /// </summary>
    public static void NormalizeKeywords(ref string line)
    {
        LineScanner.CollapseWhiteSpace(ref line);
        // The analysis passes handle init accessors as set accessors, so "{ get; init; }" is
        // matched as "{ get; set; }" from here on.
        line = LineScanner.ReplaceOutsideLiterals(line, "init;", "set;", true, true);
        line = LineScanner.ReplaceOutsideLiterals(line, "init =>", "set =>", true, true);
        line = LineScanner.ReplaceWord(line, "volatile ", "", true, true);
        int fileIndex = LineScanner.IndexOfWord(line, "file", 0, true);
        if (fileIndex > -1)
        {
            string next = IdentifierScanning.IdentifierAt(line, fileIndex + "file".Length);
            // "file" is dropped only before a type keyword or a type modifier. A "file" used as a
            // name, for example a variable, stays.
            if (Array.IndexOf(TypeKeywords, next) > -1 || next == "sealed" || next == "static" || next == "abstract" || next == "partial" || next == "readonly")
            {
                line = line.Remove(fileIndex, "file".Length);
                // Removing the word leaves a double or leading space, so the spacing is collapsed
                // again.
                LineScanner.CollapseWhiteSpace(ref line);
            }
        }
    }

    /// <summary>Replaces the aliases of using alias directives by the names they stand for.</summary>
    public static void ApplyUsingAliases(ref string line, Dictionary<string, string> aliases)
    {
        // Aliases are replaced one after another. A value that contains another alias's name can
        // be replaced again by a later alias.
        foreach (KeyValuePair<string, string> alias in aliases)
            line = LineScanner.ReplaceWord(line, alias.Key, alias.Value, true, true);
    }

    /// <summary>
    /// Joins the lines that continue the declaration on the line (open brackets, a trailing ',' or "=&gt;", or a next line that starts
    /// with ':' or <c>where</c>) to it; joined lines become "ignore" and their comments go to <paramref name="comment"/>.
    /// </summary>
    public static void JoinContinuationLines(ref string line, List<string> lines, int lineIndex, ref string comment)
    {
        JoinLines(ref line, lines, lineIndex, ref comment, false);
    }

    /// <summary>Joins the lines of an event declaration up to its ';'.</summary>
    public static void JoinEventDeclaration(ref string line, List<string> lines, int lineIndex)
    {
        string comment = "";
        JoinLines(ref line, lines, lineIndex, ref comment, true);
        // The comments of the joined lines are kept as a line comment after the joined code.
        if (comment.Length > 0)
            line = line + " " + CommentParsing.LINE_COMMENT + comment;
    }

    /// <summary>Removes the braces of an enum body from a line of enum members; <paramref name="hadBrace"/> tells whether there were any.</summary>
    public static void StripEnumBraces(ref string line, out bool hadBrace)
    {
        hadBrace = false;
        string text = line.Trim();
        if (text.StartsWith('{'))
        {
            text = text.Substring(1).TrimStart();
            hadBrace = true;
        }
        if (text.EndsWith(';'))
            text = text.Substring(0, text.Length - 1).TrimEnd();
        // A trailing '}' is removed only when no '{' remains before it. A '}' that closes a brace
        // opened on the same line stays.
        if (text.EndsWith('}') && LineScanner.LastIndexOfWord(text, '{', text.Length - 1) == -1)
        {
            text = text.Substring(0, text.Length - 1).TrimEnd();
            hadBrace = true;
        }
        if (hadBrace)
            line = LineScanner.Indentation(line) + text;
    }

    private static void JoinLines(ref string line, List<string> lines, int lineIndex, ref string comment, bool untilSemicolon)
    {
        string code = CommentParsing.SplitComments(line, out List<string> comments);
        int next = lineIndex;
        while (true)
        {
            // A line ending in ';', '{' or '}' is complete. This also ends an event declaration.
            if (code.EndsWith(';') || code.EndsWith('{') || code.EndsWith('}'))
                break;
            next = BlockFinder.NextCodeLineIndex(lines, next + 1, false);
            if (next == -1)
                break;
            string nextCode = CommentParsing.SplitComments(lines[next], out List<string> nextComments).Trim();
            // A next line that opens or closes a block, or holds a directive or an attribute,
            // starts something else and is never joined.
            if (nextCode.StartsWith('{') || nextCode.StartsWith('}') || nextCode.StartsWith('#') || nextCode.StartsWith('['))
                break;
            // Without untilSemicolon, joining needs an open bracket, a trailing ',', "=>" or '=',
            // or a base list or constraint on the next line.
            bool continues = untilSemicolon
                || BracketMatcher.NestingDepth(code, code.Length) > 0
                || code.EndsWith(',') || code.EndsWith("=>", StringComparison.Ordinal) || code.EndsWith('=')
                || nextCode.StartsWith(':') || LineScanner.OccursAt(nextCode, 0, "where", false, true);
            if (!continues)
                break;
            code = code + " " + nextCode;
            comments.AddRange(nextComments);
            // Joined lines are marked "ignore" in the shared list so the later passes skip them.
            // The search goes on after the joined line.
            lines[next] = "ignore";
        }
        line = code;
        if (comments.Count > 0)
            comment = (comment.Length > 0 ? comment + " " : "") + string.Join(" ", comments);
    }
}
