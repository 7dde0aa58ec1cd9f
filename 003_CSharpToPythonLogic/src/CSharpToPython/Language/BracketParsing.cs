/// <summary>
/// Bracket matching for the declaration and line parsing (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class BracketParsing
{
    /// <summary>
    /// Forwards to BracketMatcher.FindClose; Extract.IsWrapped makes the same call to test whether
    /// one group encloses the whole text.
    /// </summary>
    internal static int FindMatchingClose(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    /// <summary>
    /// Extract.StartOfOperand makes the same FindOpen call to skip a bracketed group backwards,
    /// treating a negative result as unmatched.
    /// </summary>
    internal static int FindMatchingOpen(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    /// <summary>
    /// The square-bracket pair goes through BracketMatcher's index-group variants, not FindOpen and
    /// FindClose.
    /// </summary>
    internal static int FindOpeningSquareBracket(string text, int closeIndex) => BracketMatcher.FindOpenBeforeIndexGroups(text, closeIndex);

    internal static int FindClosingSquareBracket(string text, int openIndex) => BracketMatcher.FindCloseAfterIndexGroups(text, openIndex);

    /// <summary>
    /// Extract.SplitType uses the companion FindTypeArgumentsOpen to split type arguments from a
    /// type name.
    /// </summary>
    internal static int FindClosingAngleBracket(string text, int openIndex) => BracketMatcher.FindTypeArgumentsClose(text, openIndex);

    internal static string GetBracketContents(string text, int openIndex) => BracketMatcher.TrimmedContents(text, openIndex);

    internal static string GetBracketContents(string text, int openIndex, int closeIndex) => BracketMatcher.TrimmedContents(text, openIndex, closeIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => BracketMatcher.Contents(text, openIndex, closeIndex);

    internal static bool IsWithinBrackets(string text, int index, BracketType kind) => BracketMatcher.IsInside(text, index, kind);

    internal static int GetNestingLevel(string text, int index) => BracketMatcher.NestingDepth(text, index);
}
