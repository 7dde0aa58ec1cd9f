namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="IdentifierInfo"/> under the ids the using directives use (IdentifierInfo).</summary>
internal sealed partial class IdentifierInfo
{
    /// <summary>The identifier has enum values or member names to qualify; the using directives keep only such identifiers.</summary>
    public bool _g744 => HasEnumValues || HasMemberNames;

    /// <summary>
    /// Forwards to QualifyMembers with the same code and force flag.
    /// </summary>
    public void Copyright_LorriVik_g451(ref string code, bool force) => QualifyMembers(ref code, force);
}
