/// <summary>The final pass's and the conditional blocks' names for the comment handling of <see cref="LineComments"/>.</summary>
internal static class Comments
{
    public const string Marker = LineComments._g344;

    public const string LineCommentMarker = LineComments._g344;

    public static void Strip(ref string line, out string comment) => LineComments.Copyright_LorriVik_g351(ref line, out comment);

    public static void ExtractTrailingComment(ref string line, out string comment) => LineComments.Copyright_LorriVik_g351(ref line, out comment);
}
