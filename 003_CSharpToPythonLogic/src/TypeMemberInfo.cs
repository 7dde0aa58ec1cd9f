/// <summary>A member of a type as member access conversion looks it up: its kind, its arguments and whether it gives a value.</summary>
internal sealed class TypeMemberInfo
{
    public string Name { get; }
    public bool IsField { get; }
    public bool IsProperty { get; }
    public bool IsShared { get; }
    public int ParameterCount { get; }
    public int RequiredParameterCount { get; }
    public bool HasParamsArray { get; }
    public bool HasReturnType { get; }
    public MemberAccess Access { get; }
    public bool IsExtension { get; }

    public TypeMemberInfo(string name, bool isField, bool isProperty, bool isShared, int parameterCount, int requiredParameterCount,
        bool hasParamsArray, bool hasReturnType, MemberAccess access, bool isExtension)
    {
        Name = name;
        IsField = isField;
        IsProperty = isProperty;
        IsShared = isShared;
        ParameterCount = parameterCount;
        RequiredParameterCount = requiredParameterCount;
        HasParamsArray = hasParamsArray;
        HasReturnType = hasReturnType;
        Access = access;
        IsExtension = isExtension;
    }
}
