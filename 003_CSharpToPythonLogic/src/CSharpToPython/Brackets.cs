/// <summary>
/// Bracket matching for expression conversion (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class Brackets
{
    /// <summary>
    /// FindClosing, IndexOfClosing and FindClosingBrace all make the same BracketMatcher.FindClose
    /// call, so FindClosingBrace is not limited to '{'.
    /// </summary>
    internal static int FindClosing(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int IndexOfClosing(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int FindClosingBrace(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    /// <summary>
    /// FindClosingAngle and IndexOfClosingAngle both use FindTypeArgumentsClose rather than
    /// FindClose.
    /// </summary>
    internal static int FindClosingAngle(string text, int openIndex) => BracketMatcher.FindTypeArgumentsClose(text, openIndex);

    internal static int IndexOfClosingAngle(string text, int openIndex) => BracketMatcher.FindTypeArgumentsClose(text, openIndex);

    internal static int IndexOfOpening(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    internal static int FindEnclosingOpen(string text, int index, BracketType kind) => BracketMatcher.EnclosingOpen(text, index, kind);

    /// <summary>
    /// IsEnclosed and the first IsWithin are the same IsInside test; the second IsWithin also
    /// passes back the closing index.
    /// </summary>
    internal static bool IsEnclosed(string text, int index, BracketType kind) => BracketMatcher.IsInside(text, index, kind);

    internal static bool IsWithin(string text, int index, BracketType kind) => BracketMatcher.IsInside(text, index, kind);

    internal static bool IsWithin(string text, int index, BracketType kind, out int closeIndex) => BracketMatcher.IsInside(text, index, kind, out closeIndex);

    internal static int Depth(string text, int index) => BracketMatcher.NestingDepth(text, index);

    internal static string GetContents(string text, int openIndex) => BracketMatcher.Contents(text, openIndex);

    internal static string GetContents(string text, int openIndex, int closeIndex) => BracketMatcher.Contents(text, openIndex, closeIndex);

    /// <summary>
    /// GetInner and Inner return TrimmedContents, while GetContents returns BracketMatcher.Contents
    /// as it comes.
    /// </summary>
    internal static string GetInner(string text, int openIndex) => BracketMatcher.TrimmedContents(text, openIndex);

    internal static string GetInner(string text, int openIndex, int closeIndex) => BracketMatcher.TrimmedContents(text, openIndex, closeIndex);

    internal static string Inner(string text, int openIndex, int closeIndex) => BracketMatcher.TrimmedContents(text, openIndex, closeIndex);

    /// <summary>
    /// The end of an element access that starts with the '[' at <paramref name="openIndex"/>: the index lists that follow
    /// one another ("[i][j]" or "[i, j]") are taken until <paramref name="rank"/> indexes are counted;
    /// <paramref name="indexCount"/> is the number taken.
    /// </summary>
    internal static int FindArrayIndexEnd(string text, int openIndex, int rank, out int indexCount)
    {
        indexCount = 0;
        // -1 is returned only when the first '[' has no match; a later unmatched '[' ends the
        // loop, and the last matched close is returned.
        int closeIndex = BracketMatcher.FindClose(text, openIndex);
        if (closeIndex == -1)
            return -1;

        // For "a[i][j]" with openIndex 1 and rank 2, the first list closes at 3 and counts one,
        // the next '[' at 4 closes at 6, the count reaches two, and 6 is returned.
        while (true)
        {
            // Each list adds its count of top-level comma-separated parts, so "[i, j]" counts two,
            // and with rank 1 indexCount can end above the rank.
            indexCount += BracketMatcher.SplitTopLevel(BracketMatcher.Contents(text, openIndex, closeIndex), ',').Count;
            if (indexCount >= rank)
                break;

            int nextOpen = closeIndex + 1;
            // White space between lists is skipped, so "[i] [j]" is read as one access.
            while (nextOpen < text.Length && char.IsWhiteSpace(text[nextOpen]))
                nextOpen++;

            if (nextOpen == text.Length || text[nextOpen] != '[')
                break;

            int nextClose = BracketMatcher.FindClose(text, nextOpen);
            if (nextClose == -1)
                break;

            openIndex = nextOpen;
            closeIndex = nextClose;
        }

        return closeIndex;
    }
}
