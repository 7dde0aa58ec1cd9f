/// <summary>
/// The call shape of a method, constructor, property, indexer or event: its name, whether it returns a value, how
/// many arguments it takes and how it is declared (static, abstract, explicit interface implementation).
/// </summary>
internal sealed class MethodSignature
{
    public MethodSignature(string name, bool hasReturnValue, bool isProperty, bool isIndexer, int parameterCount, int requiredParameterCount,
        bool hasParamArray, bool isStatic, bool isAbstract, bool isExplicitImplementation = false, string ownerArraySuffix = "")
    {
        _name = name ?? "";
        HasReturnValue = hasReturnValue;
        IsProperty = isProperty;
        IsIndexer = isIndexer;
        ParameterCount = parameterCount;
        RequiredParameterCount = requiredParameterCount;
        HasParamArray = hasParamArray;
        IsStatic = isStatic;
        IsAbstract = isAbstract;
        IsExplicitImplementation = isExplicitImplementation;
        OwnerArraySuffix = ownerArraySuffix ?? "";
    }

    public string _name { get; }
    public string Name => _name;
    public bool HasReturnValue { get; }
    public bool IsProperty { get; }
    public bool IsIndexer { get; }
    public int ParameterCount { get; }
    public int RequiredParameterCount { get; }
    public bool HasParamArray { get; }
    public bool IsStatic { get; }
    public bool IsAbstract { get; }
    public bool IsExplicitImplementation { get; }

    /// <summary>The array suffix of the type that declares the member when it is an array type ("[]"), or "".</summary>
    public string OwnerArraySuffix { get; }

    public bool HasParamsArray => HasParamArray;

    public int MaxParameterCount => ParameterCount;

    public int MinimumArgumentCount => RequiredParameterCount;

    /// <summary>The most arguments a call can pass: unbounded with a params array.</summary>
    public int MaximumArgumentCount => HasParamArray ? int.MaxValue : ParameterCount;

    public bool AcceptsArgumentCount(int count)
        => count >= MinimumArgumentCount && count <= MaximumArgumentCount;

    public override string ToString() => _name + "/" + ParameterCount;
}
