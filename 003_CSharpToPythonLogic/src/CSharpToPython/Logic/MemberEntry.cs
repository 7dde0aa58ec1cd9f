/// <summary>A method, property, field or event of a referenced type, as member lookups find it.</summary>
internal sealed class MemberEntry
{
    /// <summary>The full name of the type the member belongs to.</summary>
    public string TypeName { get; }
    public string MemberName { get; }
    /// <summary>Methods, Properties or Fields; None for an event.</summary>
    public MemberKind Kind { get; }
    public bool IsStatic { get; }
    /// <summary>The member's type (a method's return type); null for a method that returns nothing.</summary>
    public ReflectedTypeData ReturnType { get; }
    /// <summary>The number of generic parameters of the type the member belongs to.</summary>
    public int GenericParameterCount { get; }
    public bool IsReadOnly { get; }
    /// <summary>Protected, or marked never to be shown (EditorBrowsableState.Never).</summary>
    public bool IsHidden { get; }

    public MemberEntry(string typeName, string memberName, MemberKind kind, bool isStatic, ReflectedTypeData returnType,
        int genericParameterCount, bool isReadOnly, bool isHidden)
    {
        TypeName = typeName;
        MemberName = memberName;
        Kind = kind;
        IsStatic = isStatic;
        ReturnType = returnType;
        GenericParameterCount = genericParameterCount;
        IsReadOnly = isReadOnly;
        IsHidden = isHidden;
    }

    public bool HasReturnType => ReturnType != null;

    /// <summary>
    /// Whether this is the member an access names: same member name, the kind asked for (None: any), the type's
    /// number of type arguments, within the namespace qualifier written before the type (if any), and, unless
    /// nullable values are allowed, not of a Nullable type. A hidden member that would match sets excluded.
    /// </summary>
    public bool Matches(string name, string memberName, string qualifier, MemberKind kind, bool allowNullable, TypeReference typeReference,
        out bool excluded)
    {
        excluded = false;
        if (memberName != MemberName)
        {
            return false;
        }
        if (kind != MemberKind.None && kind != Kind)
        {
            return false;
        }
        if (typeReference.TypeArgumentCount != GenericParameterCount)
        {
            return false;
        }
        if (qualifier.Length > 0 && !TypeName.StartsWith(qualifier + ".", StringComparison.Ordinal))
        {
            return false;
        }
        if (!allowNullable && ReturnType != null && ReturnType.IsNullable)
        {
            return false;
        }
        if (IsHidden)
        {
            excluded = true;
            return false;
        }
        return true;
    }
}
