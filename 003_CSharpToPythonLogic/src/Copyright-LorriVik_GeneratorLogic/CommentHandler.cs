/// <summary>The analysis passes' names for the comment handling of <see cref="_g342"/>.</summary>
internal static class CommentHandler
{
    public const string LineCommentToken = _g342._g344;

    public const string CommentStart = _g342._g344;

    public static void SplitTrailingComment(ref string line, out string comment) => _g342.Copyright_LorriVik_g351(ref line, out comment);

    public static string CommentOut(string line) => _g342._g353(line);
}
