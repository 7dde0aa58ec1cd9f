/// <summary>
/// Bracket matching for member headers and reflected type names (see <see cref="Copyright_LorriVik_g316"/>).
/// </summary>
internal static class BracketHelper
{
    internal static int FindClosingBracket(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int GetClosingBracket(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindClosingBrace(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindMatchingOpen(string text, int closeIndex) => Copyright_LorriVik_g316._g322(text, closeIndex);

    internal static int FindOpeningBracket(string text, int closeIndex) => Copyright_LorriVik_g316._g327(text, closeIndex);

    internal static string GetEnclosedText(string text, int openIndex) => Copyright_LorriVik_g316._g318(text, openIndex);

    internal static string GetEnclosedText(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g318(text, openIndex, closeIndex);

    internal static string GetInnerText(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g318(text, openIndex, closeIndex);

    internal static string GetSquareBracketContents(string text, int openIndex) => Copyright_LorriVik_g316._g318(text, openIndex);

    internal static string GetChunkContents(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g317(text, openIndex, closeIndex);
}
