/// <summary>The final pass's and the conditional blocks' names for the comment handling of <see cref="LineComments"/>.</summary>
internal static class Comments
{
    /// <summary>
    /// Marker and LineCommentMarker are the same value, and Strip and ExtractTrailingComment are
    /// the same split under two names.
    /// </summary>
    public const string Marker = LineComments.Marker;

    public const string LineCommentMarker = LineComments.Marker;

    public static void Strip(ref string line, out string comment) => LineComments.SplitComment(ref line, out comment);

    public static void ExtractTrailingComment(ref string line, out string comment) => LineComments.SplitComment(ref line, out comment);
}
