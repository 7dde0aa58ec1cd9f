/// <summary>The comments and modifiers that the declaration rewrites of <see cref="CSToPyLogic"/> set aside (see <see cref="LineComments"/>).</summary>
internal static class CSSpecialCharacter
{
    /// <summary>The marker with which a comment set aside is put back after a rewritten line.</summary>
    public const string TemporarySingleLineCommentStartString = LineComments.Marker;

    /// <summary>Takes the comment off a code line (its text, without the marker, goes to <paramref name="trailingComment"/>).</summary>
    public static void ParseSpecialCharacters(ref string line, out string trailingComment) => LineComments.SplitComment(ref line, out trailingComment);

    /// <summary>The member header without its <c>static</c> modifier.</summary>
    public static string RemoveStaticModifier(string header) => ModifierRemover.RemoveModifier(header, AstConversionResources.Static);
}
