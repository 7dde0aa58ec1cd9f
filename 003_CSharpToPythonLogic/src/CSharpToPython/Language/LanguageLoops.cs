/// <summary>Looks through the lines of a block.</summary>
internal static class LanguageLoops
{
    /// <summary>The index of the line that closes the block the declaration at <paramref name="lineIndex"/> opens; -1 if none.</summary>
    public static int GetBlockEndIndex(IReadOnlyList<string> lines, int lineIndex) => BlockFinder.GetBlockEndIndex(lines, lineIndex);

    /// <summary>Whether a line of the block that starts at <paramref name="startIndex"/> holds <paramref name="text"/> (see <see cref="BlockFinder.FindLine"/>).</summary>
    public static bool ContainsInBlock(IReadOnlyList<string> lines, string text, int startIndex, bool searchNestedBlocks, bool atLineStart, out int foundIndex, string stopText, bool ignoreCase)
        => BlockFinder.FindLine(lines, text, startIndex, searchNestedBlocks, atLineStart, out foundIndex, stopText, ignoreCase);
}
