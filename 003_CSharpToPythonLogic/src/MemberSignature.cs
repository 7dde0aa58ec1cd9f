/// <summary>How a member can be used: whether it gives a value, how many arguments it takes, whether it is static.</summary>
internal sealed class MemberSignature
{
    public string Name { get; }
    /// <summary>The member gives a value (a method with a return type).</summary>
    public bool HasReturnValue { get; }
    public bool IsIndexer { get; }
    public bool IsProperty { get; }
    public int ParameterCount { get; }
    public int RequiredParameterCount { get; }
    public bool HasParamsArray { get; }
    public bool IsStatic { get; }
    public bool IsSpecialName { get; }

    public MemberSignature(string name, bool hasReturnValue, bool isIndexer, bool isProperty, int parameterCount, int requiredParameterCount,
        bool hasParamsArray, bool isStatic, bool isSpecialName)
    {
        Name = name;
        HasReturnValue = hasReturnValue;
        IsIndexer = isIndexer;
        IsProperty = isProperty;
        ParameterCount = parameterCount;
        RequiredParameterCount = requiredParameterCount;
        HasParamsArray = hasParamsArray;
        IsStatic = isStatic;
        IsSpecialName = isSpecialName;
    }
}
