/// <summary>
/// Bracket matching for the script conversion (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class CSCharacter
{
    internal static int FindMatchingCloseBracket(string text, int openIndex) => BracketMatcher.Copyright_LorriVik_g321(text, openIndex);

    internal static int IndexOfCloseBracket(string text, int openIndex) => BracketMatcher.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindMatchingOpenBracket(string text, int closeIndex) => BracketMatcher._g322(text, closeIndex);

    internal static int FindMatchingOpenSquareBracket(string text, int closeIndex) => BracketMatcher._g327(text, closeIndex);

    internal static int FindMatchingCloseAngleBracket(string text, int openIndex) => BracketMatcher._g339(text, openIndex);

    internal static int FindEnclosingOpenBracket(string text, int index, BracketType kind) => BracketMatcher._g320(text, index, kind);

    internal static bool IsInsideBrackets(string text, int index, BracketType kind) => BracketMatcher._g328(text, index, kind);

    internal static string GetScopeContent(string text, int openIndex) => BracketMatcher._g318(text, openIndex);

    internal static string GetScopeContent(string text, int openIndex, int closeIndex) => BracketMatcher._g318(text, openIndex, closeIndex);

    internal static string GetBlockContent(string text, int openIndex) => BracketMatcher._g317(text, openIndex);
}
