/// <summary>Blocks met by the analysis passes.</summary>
internal static class BlockHelper
{
    /// <summary>Whether the declaration on the line opens a block (its '{' on the line or on the next code line).</summary>
    public static bool IsCompleteOnLine(string line, IReadOnlyList<string> lines, int lineIndex) => BlockFinder.HasBlock(line, lines, lineIndex);

    /// <summary>Comments out the declaration and the block it opens, so that the pass skips them.</summary>
    public static void CommentOutBlock(ref string line, List<string> lines, int lineIndex) => BlockFinder.CommentOutBlock(ref line, lines, lineIndex);

    /// <summary>Comments out the body of an interface member that has a default implementation, leaving its declaration.</summary>
    public static void MarkDefaultImplementation(List<string> lines, int lineIndex) => BlockFinder.CommentOutBlockBody(lines, lineIndex);
}
