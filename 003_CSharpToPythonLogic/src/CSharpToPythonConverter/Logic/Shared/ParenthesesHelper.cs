namespace CSharpToPythonLogic;

/// <summary>
/// Bracket matching for the shared converters (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class ParenthesesHelper
{
    internal static int FindClosingParenthesis(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static string GetTextBetween(string text, int openIndex, int closeIndex) => BracketMatcher.Contents(text, openIndex, closeIndex);
}
