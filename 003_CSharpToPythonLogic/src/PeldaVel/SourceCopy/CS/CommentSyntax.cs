/// <summary>The line comment marker of the output of targets other than Python (see <see cref="_g342"/>).</summary>
internal static class CommentSyntax
{
    public const string LineCommentMarker = _g342._g344;
}
