/// <summary>Comments in the main pass's conversions (see <see cref="LineComments"/>).</summary>
internal static class CommentHelper
{
    /// <summary>The marker that starts a comment line.</summary>
    public const string LineCommentStart = LineComments.Marker;

    /// <summary>A statement that is not converted, kept in the output as a comment at its indentation.</summary>
    public static string ToUnconvertedComment(string originalLine) => LineComments.CommentOut(originalLine);

    /// <summary>
    /// The line is changed in place, and the split-off comment comes back in comment.
    /// </summary>
    public static void RemoveTrailingComment(ref string line, out string comment) => LineComments.SplitComment(ref line, out comment);
}
