/// <summary>
/// Bracket matching for type-reference resolution (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class BracketUtility
{
    internal static int FindMatchingOpen(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    internal static int FindStartOfTrailingBrackets(string text, int closeIndex) => BracketMatcher.FindOpenBeforeIndexGroups(text, closeIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => BracketMatcher.Contents(text, openIndex, closeIndex);
}
