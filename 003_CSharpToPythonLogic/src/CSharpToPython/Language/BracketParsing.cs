/// <summary>
/// Bracket matching for the declaration and line parsing (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class BracketParsing
{
    internal static int FindMatchingClose(string text, int openIndex) => BracketMatcher.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindMatchingOpen(string text, int closeIndex) => BracketMatcher._g322(text, closeIndex);

    internal static int FindOpeningSquareBracket(string text, int closeIndex) => BracketMatcher._g327(text, closeIndex);

    internal static int FindClosingSquareBracket(string text, int openIndex) => BracketMatcher._g337(text, openIndex);

    internal static int FindClosingAngleBracket(string text, int openIndex) => BracketMatcher._g339(text, openIndex);

    internal static string GetBracketContents(string text, int openIndex) => BracketMatcher._g318(text, openIndex);

    internal static string GetBracketContents(string text, int openIndex, int closeIndex) => BracketMatcher._g318(text, openIndex, closeIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => BracketMatcher._g317(text, openIndex, closeIndex);

    internal static bool IsWithinBrackets(string text, int index, BracketType kind) => BracketMatcher._g328(text, index, kind);

    internal static int GetNestingLevel(string text, int index) => BracketMatcher.NestingDepth(text, index);
}
