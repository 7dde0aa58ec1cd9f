namespace CSharpToPythonLogic;

/// <summary>
/// Bracket matching for the shared converters (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class ParenthesesHelper
{
    internal static int FindClosingParenthesis(string text, int openIndex) => BracketMatcher.Copyright_LorriVik_g321(text, openIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => BracketMatcher._g317(text, openIndex, closeIndex);
}
