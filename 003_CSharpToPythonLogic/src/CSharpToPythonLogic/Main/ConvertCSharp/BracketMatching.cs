/// <summary>
/// Bracket matching for the phase-1 conversion (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class BracketMatching
{
    internal static int GetClosingIndex(string text, int openIndex) => BracketMatcher.Copyright_LorriVik_g321(text, openIndex);

    internal static int GetOpeningIndex(string text, int closeIndex) => BracketMatcher._g322(text, closeIndex);

    internal static int FindClosingParenthesis(string text, int openIndex) => BracketMatcher.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindOpeningParenthesis(string text, int closeIndex) => BracketMatcher._g322(text, closeIndex);

    internal static int FindOpeningBracket(string text, int closeIndex) => BracketMatcher._g327(text, closeIndex);

    internal static int GetClosingSquareIndex(string text, int openIndex) => BracketMatcher._g337(text, openIndex);

    internal static int GetClosingAngleIndex(string text, int openIndex) => BracketMatcher._g339(text, openIndex);

    internal static int FindClosingAngleBracket(string text, int openIndex) => BracketMatcher._g339(text, openIndex);

    internal static int GetOpeningAngleIndex(string text, int closeIndex) => BracketMatcher._g340(text, closeIndex);

    internal static int FindOpeningAngleBracket(string text, int closeIndex) => BracketMatcher._g340(text, closeIndex);

    internal static string GetContent(string text, int openIndex) => BracketMatcher._g317(text, openIndex);

    internal static string GetContent(string text, int openIndex, int closeIndex) => BracketMatcher._g317(text, openIndex, closeIndex);

    internal static string GetInnerText(string text, int openIndex, int closeIndex) => BracketMatcher._g318(text, openIndex, closeIndex);

    internal static bool IsInside(string text, int index, BracketType kind) => BracketMatcher._g328(text, index, kind);

    internal static bool IsInside(string text, int index, BracketType kind, out int closeIndex) => BracketMatcher._g328(text, index, kind, out closeIndex);

    internal static int GetNestingDepth(string text, int index) => BracketMatcher.NestingDepth(text, index);
}
