namespace CSharpToPythonLogic;

/// <summary>
/// Bracket matching for the shared converters (see <see cref="Copyright_LorriVik_g316"/>).
/// </summary>
internal static class ParenthesesHelper
{
    internal static int FindClosingParenthesis(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => Copyright_LorriVik_g316._g317(text, openIndex, closeIndex);
}
