/// <summary>Comments in the main pass's conversions (see <see cref="_g342"/>).</summary>
internal static class CommentHelper
{
    /// <summary>The marker that starts a comment line.</summary>
    public const string LineCommentStart = _g342._g344;

    /// <summary>A statement that is not converted, kept in the output as a comment at its indentation.</summary>
    public static string ToUnconvertedComment(string originalLine) => _g342._g353(originalLine);

    public static void RemoveTrailingComment(ref string line, out string comment) => _g342.Copyright_LorriVik_g351(ref line, out comment);
}
