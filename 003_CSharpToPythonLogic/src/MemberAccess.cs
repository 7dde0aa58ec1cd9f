/// <summary>The accessibility of a type member.</summary>
internal enum MemberAccess
{
    Public,
    Protected,
    Internal,
    Private
}
