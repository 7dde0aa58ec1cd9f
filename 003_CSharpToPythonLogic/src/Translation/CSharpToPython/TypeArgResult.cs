/// <summary>
/// Where the type of a member's result comes from when it is a type parameter: a type argument of the method call
/// (by position among the call's type arguments, or by number), or a type argument of the member's (or property's)
/// owner type. -1 in a position means it isn't that source.
/// </summary>
internal sealed class TypeArgResult
{
    public TypeArgResult(bool isMethod, bool isMember, int index, int typeArgumentNumber, int memberTypeArgumentIndex, int propertyTypeArgumentIndex)
    {
        IsMethod = isMethod;
        IsMember = isMember;
        Index = index;
        TypeArgumentNumber = typeArgumentNumber;
        MemberTypeArgumentIndex = memberTypeArgumentIndex;
        PropertyTypeArgumentIndex = propertyTypeArgumentIndex;
    }

    public bool IsMethod { get; }
    public bool IsMember { get; }
    public int Index { get; }
    public int TypeArgumentNumber { get; }
    public int MemberTypeArgumentIndex { get; }
    public int PropertyTypeArgumentIndex { get; }

    /// <summary>The type is given by the type arguments of the called method's identifier.</summary>
    public bool ResolvesFromIdentifier => IsMethod && (Index > -1 || TypeArgumentNumber > -1);

    /// <summary>The type is given by the type arguments of the qualifier's type.</summary>
    public bool ResolvesFromQualifier => IsMember && (MemberTypeArgumentIndex > -1 || PropertyTypeArgumentIndex > -1);
}
