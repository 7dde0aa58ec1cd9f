/// <summary>
/// Bracket matching for the phase-1 conversion (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class BracketMatching
{
    /// <summary>
    /// Each member forwards to BracketMatcher unchanged, so every result, including what comes back
    /// for an unmatched bracket, is BracketMatcher's. Several names are aliases for the same call:
    /// GetClosingIndex and FindClosingParenthesis both call FindClose.
    /// </summary>
    internal static int GetClosingIndex(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int GetOpeningIndex(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    internal static int FindClosingParenthesis(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int FindOpeningParenthesis(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    /// <summary>
    /// Square brackets go through the IndexGroups variants of the matcher rather than FindOpen and
    /// FindClose.
    /// </summary>
    internal static int FindOpeningBracket(string text, int closeIndex) => BracketMatcher.FindOpenBeforeIndexGroups(text, closeIndex);

    internal static int GetClosingSquareIndex(string text, int openIndex) => BracketMatcher.FindCloseAfterIndexGroups(text, openIndex);

    /// <summary>
    /// Angle brackets use the type-argument matcher. GetClosingAngleIndex and
    /// FindClosingAngleBracket are the same call, as are the two opening-angle methods below.
    /// </summary>
    internal static int GetClosingAngleIndex(string text, int openIndex) => BracketMatcher.FindTypeArgumentsClose(text, openIndex);

    internal static int FindClosingAngleBracket(string text, int openIndex) => BracketMatcher.FindTypeArgumentsClose(text, openIndex);

    internal static int GetOpeningAngleIndex(string text, int closeIndex) => BracketMatcher.FindTypeArgumentsOpen(text, closeIndex);

    internal static int FindOpeningAngleBracket(string text, int closeIndex) => BracketMatcher.FindTypeArgumentsOpen(text, closeIndex);

    internal static string GetContent(string text, int openIndex) => BracketMatcher.Contents(text, openIndex);

    internal static string GetContent(string text, int openIndex, int closeIndex) => BracketMatcher.Contents(text, openIndex, closeIndex);

    /// <summary>
    /// Unlike GetContent, this returns the text between the brackets through TrimmedContents.
    /// </summary>
    internal static string GetInnerText(string text, int openIndex, int closeIndex) => BracketMatcher.TrimmedContents(text, openIndex, closeIndex);

    internal static bool IsInside(string text, int index, BracketType kind) => BracketMatcher.IsInside(text, index, kind);

    /// <summary>
    /// Same check as the overload above, but it also passes out the closeIndex that
    /// BracketMatcher.IsInside gives.
    /// </summary>
    internal static bool IsInside(string text, int index, BracketType kind, out int closeIndex) => BracketMatcher.IsInside(text, index, kind, out closeIndex);

    internal static int GetNestingDepth(string text, int index) => BracketMatcher.NestingDepth(text, index);
}
