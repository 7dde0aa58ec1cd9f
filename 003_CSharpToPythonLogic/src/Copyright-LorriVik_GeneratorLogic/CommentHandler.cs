/// <summary>The analysis passes' names for the comment handling of <see cref="LineComments"/>.</summary>
internal static class CommentHandler
{
    /// <summary>
    /// Both names stand for the same marker as LineComments.Marker.
    /// </summary>
    public const string LineCommentToken = LineComments.Marker;

    public const string CommentStart = LineComments.Marker;

    public static void SplitTrailingComment(ref string line, out string comment) => LineComments.SplitComment(ref line, out comment);

    public static string CommentOut(string line) => LineComments.CommentOut(line);
}
