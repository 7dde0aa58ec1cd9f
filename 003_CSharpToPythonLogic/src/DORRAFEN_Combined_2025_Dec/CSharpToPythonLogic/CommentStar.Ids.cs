namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="CommentStar"/> under the ids the using directives use (Copyright_LorriVik_g1131).</summary>
internal sealed partial class CommentStar
{
    public void _g1135() => Push();
    public void Copyright_LorriVik_g1136() => Pop();
    public void _g1137() => LastStarSlashFound();
    public bool _g1138() => SlashStarFound();
    public int _g1140 => CurrentStarCount;
}
