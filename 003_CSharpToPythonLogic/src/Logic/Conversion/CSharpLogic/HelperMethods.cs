/// <summary>The type-declaration converters' names for the bracket matching of <see cref="BracketMatcher"/>.</summary>
internal static class HelperMethods
{
    /// <summary>The bracket that closes the one at openIndex; -1 if none.</summary>
    public static int FindClosingBracket(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    /// <summary>The bracket that opens the one at closeIndex; -1 if none.</summary>
    public static int FindMatchingOpen(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    /// <summary>The '&lt;' that opens the type-argument list closed by the '&gt;' at closeIndex; -1 if none.</summary>
    public static int FindGenericStart(string text, int closeIndex) => BracketMatcher.FindTypeArgumentsOpen(text, closeIndex);
}
