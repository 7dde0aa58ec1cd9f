/// <summary>
/// A type known to the user symbol table (declared in the code or read from an assembly): its name, kind, type
/// parameters and the names of its accessible members.
/// </summary>
internal sealed class TypeSymbol
{
    /// <summary>
    /// Each added field, property or method appends one MemberDeclaration. Nothing here removes or
    /// merges entries, so a name added twice is kept twice.
    /// </summary>
    private readonly List<MemberDeclaration> _members = new List<MemberDeclaration>();

    public TypeSymbol(string name, string fullName, TypeCategory category, List<string> typeParameters)
    {
        Name = name ?? "";
        // A null or empty full name falls back to the short name, so ToString and the declaring
        // type of members use the short name then.
        FullName = string.IsNullOrEmpty(fullName) ? Name : fullName;
        Category = category;
        // Names are trimmed and numbered by list index: ["T", " U"] gives T at 0 and U at 1. A
        // null list gives no type parameters.
        var parameters = new List<TypeParameter>();
        if (typeParameters != null)
        {
            for (int i = 0; i < typeParameters.Count; i++)
                parameters.Add(new TypeParameter(typeParameters[i].Trim(), i));
        }
        TypeParameters = parameters;
    }

    public string Name { get; }
    public string FullName { get; }
    public TypeCategory Category { get; }
    public IReadOnlyList<TypeParameter> TypeParameters { get; }

    /// <summary>True once a constructor of the type was recorded.</summary>
    public bool HasConstructor { get; private set; }

    public void MarkHasConstructor() => HasConstructor = true;

    public void AddField(string name, bool hasTypeArguments, SymbolOrigin origin, bool isStatic)
        => AddMember(name, false, false, 0, 0, false, hasTypeArguments, origin, isStatic);

    /// <summary>
    /// A property is recorded as having a return value and being a property; a field is recorded as
    /// neither. Both have no parameters.
    /// </summary>
    public void AddProperty(string name, bool hasTypeArguments, SymbolOrigin origin, bool isStatic)
        => AddMember(name, true, true, 0, 0, false, hasTypeArguments, origin, isStatic);

    /// <summary>
    /// hasParamsArray and returnsGenericType trade places in the call to AddMember, which takes
    /// them in the other order.
    /// </summary>
    public void AddMethod(string name, bool hasReturnValue, int parameterCount, int requiredParameterCount, bool returnsGenericType, SymbolOrigin origin, bool isStatic, bool hasParamsArray)
        => AddMember(name, hasReturnValue, false, parameterCount, requiredParameterCount, hasParamsArray, returnsGenericType, origin, isStatic);

    private void AddMember(string name, bool hasReturnValue, bool isProperty, int parameterCount, int requiredParameterCount, bool hasParamsArray,
        bool hasGenericType, SymbolOrigin origin, bool isStatic)
    {
        var signature = new MethodSignature(name, hasReturnValue, isProperty, false, parameterCount, requiredParameterCount, hasParamsArray, isStatic, false);
        // The member's declaring type is this type's FullName and its modifier text is "static" or
        // "". For fields and properties, ReturnsGenericType carries their hasTypeArguments flag.
        _members.Add(new MemberDeclaration(signature, FullName, "", false, hasReturnValue, null, isStatic ? "static" : "", 0, origin, "") { ReturnsGenericType = hasGenericType });
    }

    public override string ToString() => FullName;
}
