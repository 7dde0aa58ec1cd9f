/// <summary>The analysis passes' names for the comment handling of <see cref="LineComments"/>.</summary>
internal static class CommentHandler
{
    public const string LineCommentToken = LineComments._g344;

    public const string CommentStart = LineComments._g344;

    public static void SplitTrailingComment(ref string line, out string comment) => LineComments.Copyright_LorriVik_g351(ref line, out comment);

    public static string CommentOut(string line) => LineComments._g353(line);
}
