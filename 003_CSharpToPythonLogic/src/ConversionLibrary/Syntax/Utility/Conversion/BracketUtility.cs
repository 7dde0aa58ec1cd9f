/// <summary>
/// Bracket matching for type-reference resolution (see <see cref="Copyright_LorriVik_g316"/>).
/// </summary>
internal static class BracketUtility
{
    internal static int FindMatchingOpen(string text, int closeIndex) => Copyright_LorriVik_g316._g322(text, closeIndex);

    internal static int FindStartOfTrailingBrackets(string text, int closeIndex) => Copyright_LorriVik_g316._g327(text, closeIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g317(text, openIndex, closeIndex);
}
