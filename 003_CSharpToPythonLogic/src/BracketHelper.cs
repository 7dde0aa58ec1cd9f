/// <summary>
/// Bracket matching for member headers and reflected type names (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class BracketHelper
{
    /// <summary>
    /// Gives bracket positions and bracketed text by passing each call straight to BracketMatcher
    /// with its arguments unchanged, so several of these names share one matcher method and give
    /// the same results.
    /// </summary>
    internal static int FindClosingBracket(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    /// <summary>
    /// Makes the same call as FindClosingBracket, so both give the same index for the same text and
    /// opening position.
    /// </summary>
    internal static int GetClosingBracket(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int FindClosingBrace(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int FindMatchingOpen(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    /// <summary>
    /// Calls FindOpenBeforeIndexGroups, not the FindOpen call that FindMatchingOpen makes.
    /// </summary>
    internal static int FindOpeningBracket(string text, int closeIndex) => BracketMatcher.FindOpenBeforeIndexGroups(text, closeIndex);

    internal static string GetEnclosedText(string text, int openIndex) => BracketMatcher.TrimmedContents(text, openIndex);

    internal static string GetEnclosedText(string text, int openIndex, int closeIndex) => BracketMatcher.TrimmedContents(text, openIndex, closeIndex);

    /// <summary>
    /// Makes the same call as the three-argument GetEnclosedText.
    /// </summary>
    internal static string GetInnerText(string text, int openIndex, int closeIndex) => BracketMatcher.TrimmedContents(text, openIndex, closeIndex);

    internal static string GetSquareBracketContents(string text, int openIndex) => BracketMatcher.TrimmedContents(text, openIndex);

    /// <summary>
    /// Calls Contents rather than the TrimmedContents call that the other text getters make.
    /// </summary>
    internal static string GetChunkContents(string text, int openIndex, int closeIndex) => BracketMatcher.Contents(text, openIndex, closeIndex);
}
