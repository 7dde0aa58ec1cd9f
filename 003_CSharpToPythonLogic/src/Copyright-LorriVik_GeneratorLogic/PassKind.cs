/// <summary>
/// The analysis passes that <see cref="SourceInfoAcquirer.AcquireSourceInfoPass"/> runs over every file, in this order:
/// the declared types, then their base classes and interfaces, then their members, then the members inherited from user base classes.
/// The console program calls them <c>BussPhase.Phase2</c> to <c>Phase5</c>, the desktop program <c>AnalysisPass.First</c> to <c>Fourth</c>.
/// </summary>
public enum PassKind
{
    Types,
    BaseClasses,
    Members,
    UserBaseClassMembers,
    Phase2 = Types,
    Phase3 = BaseClasses,
    Phase4 = Members,
    Phase5 = UserBaseClassMembers,
    First = Types,
    Second = BaseClasses,
    Third = Members,
    Fourth = UserBaseClassMembers
}
