/// <summary>
/// A member of a type as the type scope converters record it: a field, property or method with its argument counts,
/// static/read-only flags, accessibility, and whether it was inherited from a base type.
/// </summary>
internal sealed class MemberDefinition
{
    public MemberDefinition(string name, bool isField, bool isProperty, bool hasParamArray, int minimumParameterCount, int maximumParameterCount,
        bool isStatic, bool isReadOnly, MemberAccess access, bool isExtension)
    {
        _name = name ?? "";
        IsField = isField;
        IsProperty = isProperty;
        HasParamArray = hasParamArray;
        MinimumParameterCount = minimumParameterCount;
        MaximumParameterCount = maximumParameterCount;
        IsStatic = isStatic;
        IsReadOnly = isReadOnly;
        Access = access;
        IsExtension = isExtension;
    }

    public string _name { get; }
    public bool IsField { get; }
    public bool IsProperty { get; }
    public bool HasParamArray { get; }
    public int MinimumParameterCount { get; }
    public int MaximumParameterCount { get; }
    public bool IsStatic { get; }
    public bool IsReadOnly { get; }
    public MemberAccess Access { get; }
    public bool IsExtension { get; }

    /// <summary>The member was copied from a base type.</summary>
    public bool IsInherited { get; private set; }

    public bool IsPrivate => Access == MemberAccess.Private;

    /// <summary>A copy of the member for a derived type, marked as inherited.</summary>
    public MemberDefinition InheritedCopy
    {
        get
        {
            var copy = (MemberDefinition)MemberwiseClone();
            copy.IsInherited = true;
            return copy;
        }
    }

    public override string ToString() => _name;
}
