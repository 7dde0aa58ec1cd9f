/// <summary>The line comment marker of the output of targets other than Python (see <see cref="LineComments"/>).</summary>
internal static class CommentSyntax
{
    /// <summary>
    /// This is an alias of LineComments.Marker, so the two can never differ.
    /// </summary>
    public const string LineCommentMarker = LineComments.Marker;
}
