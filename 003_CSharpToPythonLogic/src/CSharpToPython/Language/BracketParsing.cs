/// <summary>
/// Bracket matching for the declaration and line parsing (see <see cref="Copyright_LorriVik_g316"/>).
/// </summary>
internal static class BracketParsing
{
    internal static int FindMatchingClose(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindMatchingOpen(string text, int closeIndex) => Copyright_LorriVik_g316._g322(text, closeIndex);

    internal static int FindOpeningSquareBracket(string text, int closeIndex) => Copyright_LorriVik_g316._g327(text, closeIndex);

    internal static int FindClosingSquareBracket(string text, int openIndex) => Copyright_LorriVik_g316._g337(text, openIndex);

    internal static int FindClosingAngleBracket(string text, int openIndex) => Copyright_LorriVik_g316._g339(text, openIndex);

    internal static string GetBracketContents(string text, int openIndex) => Copyright_LorriVik_g316._g318(text, openIndex);

    internal static string GetBracketContents(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g318(text, openIndex, closeIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g317(text, openIndex, closeIndex);

    internal static bool IsWithinBrackets(string text, int index, _g314 kind) => Copyright_LorriVik_g316._g328(text, index, kind);

    internal static int GetNestingLevel(string text, int index) => Copyright_LorriVik_g316.NestingDepth(text, index);
}
