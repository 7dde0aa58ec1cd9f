/// <summary>The kind of type member a lookup is for; None (also Undefined) matches every kind.</summary>
internal enum MemberKind
{
    None,
    Methods,
    Properties,
    Fields,
    Undefined = None
}
