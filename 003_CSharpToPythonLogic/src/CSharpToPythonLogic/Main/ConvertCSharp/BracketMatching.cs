/// <summary>
/// Bracket matching for the phase-1 conversion (see <see cref="Copyright_LorriVik_g316"/>).
/// </summary>
internal static class BracketMatching
{
    internal static int GetClosingIndex(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int GetOpeningIndex(string text, int closeIndex) => Copyright_LorriVik_g316._g322(text, closeIndex);

    internal static int FindClosingParenthesis(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindOpeningParenthesis(string text, int closeIndex) => Copyright_LorriVik_g316._g322(text, closeIndex);

    internal static int FindOpeningBracket(string text, int closeIndex) => Copyright_LorriVik_g316._g327(text, closeIndex);

    internal static int GetClosingSquareIndex(string text, int openIndex) => Copyright_LorriVik_g316._g337(text, openIndex);

    internal static int GetClosingAngleIndex(string text, int openIndex) => Copyright_LorriVik_g316._g339(text, openIndex);

    internal static int FindClosingAngleBracket(string text, int openIndex) => Copyright_LorriVik_g316._g339(text, openIndex);

    internal static int GetOpeningAngleIndex(string text, int closeIndex) => Copyright_LorriVik_g316._g340(text, closeIndex);

    internal static int FindOpeningAngleBracket(string text, int closeIndex) => Copyright_LorriVik_g316._g340(text, closeIndex);

    internal static string GetContent(string text, int openIndex) => Copyright_LorriVik_g316._g317(text, openIndex);

    internal static string GetContent(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g317(text, openIndex, closeIndex);

    internal static string GetInnerText(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g318(text, openIndex, closeIndex);

    internal static bool IsInside(string text, int index, _g314 kind) => Copyright_LorriVik_g316._g328(text, index, kind);

    internal static bool IsInside(string text, int index, _g314 kind, out int closeIndex) => Copyright_LorriVik_g316._g328(text, index, kind, out closeIndex);

    internal static int GetNestingDepth(string text, int index) => Copyright_LorriVik_g316.NestingDepth(text, index);
}
