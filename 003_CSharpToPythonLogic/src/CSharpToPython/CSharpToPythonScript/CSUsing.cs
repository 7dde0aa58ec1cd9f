/// <summary>Using statements and directives in a snippet.</summary>
internal static class CSUsing
{
    /// <summary>
    /// Whether the line is a using statement with parentheses (<paramref name="blockStart"/>: the line with the '{' of its block, or -1) or a
    /// using directive, rather than a using declaration (<c>using var x = ...;</c>).
    /// </summary>
    public static bool IsUsingStatement(string code, List<string> lines, int lineIndex, out int blockStart)
    {
        blockStart = -1;
        // Comments are split off first so that a trailing comment can't stand between "using" and
        // its '('.
        string text = CommentParsing.SplitComments(code, out _).Trim();
        // "await using (...)" is a using statement as well, so the await is dropped before the
        // test.
        if (LineScanner.OccursAt(text, 0, "await ", false, true))
            text = text.Substring("await".Length).TrimStart();
        if (LineScanner.OccursAt(text, 0, "using", false, true) && LineScanner.NextNonSpaceChar(text, "using".Length) == '(')
        {
            BlockFinder.NextLineStartsBlock(code, lines, lineIndex, out blockStart);
            return true;
        }
        string directive = text;
        UsingParser.ParseUsing(ref directive, out _, out _, out _, out bool isNoDirective);
        return !isNoDirective;
    }
}
