/// <summary>An event declared in the code being converted (or read from an assembly), with its delegate's shape.</summary>
internal sealed class EventSymbol
{
    public EventSymbol(string name, string delegateTypeName, string accessModifier, bool isStatic, bool isAbstract, bool isVirtual, string typeParameters,
        string parameterList, string convertedSignature, bool hasReturnValue, MethodSignature descriptor)
    {
        Name = name ?? "";
        DelegateTypeName = delegateTypeName ?? "";
        AccessModifier = accessModifier ?? "";
        IsStatic = isStatic;
        IsAbstract = isAbstract;
        IsVirtual = isVirtual;
        TypeParameters = typeParameters ?? "";
        ParameterList = parameterList ?? "()";
        ConvertedSignature = convertedSignature ?? "";
        HasReturnValue = hasReturnValue;
        Descriptor = descriptor;
    }

    public string Name { get; }
    public string DelegateTypeName { get; }
    public string AccessModifier { get; }
    public bool IsStatic { get; }
    public bool IsAbstract { get; }
    public bool IsVirtual { get; }
    public string TypeParameters { get; }
    public string ParameterList { get; }
    public string ConvertedSignature { get; }
    public bool HasReturnValue { get; }
    public MethodSignature Descriptor { get; }

    /// <summary>The type whose members include the event: its declaring type, or the derived type it was inherited into.</summary>
    public string OwnerTypeName { get; private set; } = "";

    /// <summary>The type that declares the event, when it was inherited.</summary>
    public string BaseTypeName { get; private set; } = "";

    /// <summary>The event of a base type as a member of a derived type.</summary>
    public static EventSymbol ForDerivedType(EventSymbol baseEvent, string derivedTypeName, string baseTypeName)
    {
        var inherited = new EventSymbol(baseEvent.Name, baseEvent.DelegateTypeName, baseEvent.AccessModifier, baseEvent.IsStatic, baseEvent.IsAbstract,
            baseEvent.IsVirtual, baseEvent.TypeParameters, baseEvent.ParameterList, baseEvent.ConvertedSignature, baseEvent.HasReturnValue, baseEvent.Descriptor);
        inherited.OwnerTypeName = derivedTypeName ?? "";
        inherited.BaseTypeName = baseTypeName ?? "";
        return inherited;
    }

    /// <summary>An event of a type read from a referenced assembly; null when it has no name.</summary>
    public static EventSymbol FromAssemblyEvent(AssemblyEvent assemblyEvent)
    {
        if (assemblyEvent == null || string.IsNullOrEmpty(assemblyEvent.Name) || assemblyEvent.HandlerType == null)
            return null;
        var descriptor = new MethodSignature(assemblyEvent.Name, false, false, false, 0, 0, false, assemblyEvent.IsStatic, false);
        var symbol = new EventSymbol(assemblyEvent.Name, assemblyEvent.HandlerType.FullName, assemblyEvent.IsAccessible ? "public" : "private",
            assemblyEvent.IsStatic, false, false, "", "()", "", false, descriptor);
        symbol.OwnerTypeName = assemblyEvent.DeclaringTypeName;
        return symbol;
    }

    public override bool Equals(object obj)
        => obj is EventSymbol other && other.Name == Name && other.OwnerTypeName == OwnerTypeName && other.DelegateTypeName == DelegateTypeName;

    public override int GetHashCode()
        => HashCode.Combine(Name, OwnerTypeName, DelegateTypeName);

    public override string ToString() => Name;
}
