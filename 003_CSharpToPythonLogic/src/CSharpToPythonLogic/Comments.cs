/// <summary>The final pass's and the conditional blocks' names for the comment handling of <see cref="_g342"/>.</summary>
internal static class Comments
{
    public const string Marker = _g342._g344;

    public const string LineCommentMarker = _g342._g344;

    public static void Strip(ref string line, out string comment) => _g342.Copyright_LorriVik_g351(ref line, out comment);

    public static void ExtractTrailingComment(ref string line, out string comment) => _g342.Copyright_LorriVik_g351(ref line, out comment);
}
