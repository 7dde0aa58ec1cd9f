/// <summary>The type-declaration converters' names for the bracket matching of <see cref="Copyright_LorriVik_g316"/>.</summary>
internal static class HelperMethods
{
    /// <summary>The bracket that closes the one at openIndex; -1 if none.</summary>
    public static int FindClosingBracket(string text, int openIndex) => Copyright_LorriVik_g316.Copyright_LorriVik_g321(text, openIndex);

    /// <summary>The bracket that opens the one at closeIndex; -1 if none.</summary>
    public static int FindMatchingOpen(string text, int closeIndex) => Copyright_LorriVik_g316._g322(text, closeIndex);

    /// <summary>The '&lt;' that opens the type-argument list closed by the '&gt;' at closeIndex; -1 if none.</summary>
    public static int FindGenericStart(string text, int closeIndex) => Copyright_LorriVik_g316._g340(text, closeIndex);
}
