/// <summary>
/// Bracket matching for the script conversion (see <see cref="Copyright_LorriVik_g316"/>).
/// </summary>
internal static class CSCharacter
{
    internal static int FindMatchingCloseBracket(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int IndexOfCloseBracket(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static int FindMatchingOpenBracket(string text, int closeIndex) => Copyright_LorriVik_g316._g322(text, closeIndex);

    internal static int FindMatchingOpenSquareBracket(string text, int closeIndex) => Copyright_LorriVik_g316._g327(text, closeIndex);

    internal static int FindMatchingCloseAngleBracket(string text, int openIndex) => Copyright_LorriVik_g316._g339(text, openIndex);

    internal static int FindEnclosingOpenBracket(string text, int index, _g314 kind) => Copyright_LorriVik_g316._g320(text, index, kind);

    internal static bool IsInsideBrackets(string text, int index, _g314 kind) => Copyright_LorriVik_g316._g328(text, index, kind);

    internal static string GetScopeContent(string text, int openIndex) => Copyright_LorriVik_g316._g318(text, openIndex);

    internal static string GetScopeContent(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g318(text, openIndex, closeIndex);

    internal static string GetBlockContent(string text, int openIndex) => Copyright_LorriVik_g316._g317(text, openIndex);
}
