using System.Collections.Generic;

/// <summary>
/// The types of the project (or snippet) being converted as the expression converters look them up: kind, base
/// type, implemented interfaces, indexers, operators and delegates, from what the analysis passes recorded in
/// <see cref="TypeRegistry"/> and the user symbol table.
/// </summary>
internal sealed class ProjectTypes
{
    public static ProjectTypes Instance { get; } = new ProjectTypes();

    public static ProjectTypes Current => Instance;

    private ProjectTypes()
    {
    }

    private static CSharpToPythonLogic.UserSymbolTable Symbols => CSharpToPythonLogic.UserSymbolTable.Instance;

    public bool TryGetType(string name, int typeArgumentCount, out ProjectType type)
    {
        RegisteredType registered = TypeRegistry.Instance.FindType(name, typeArgumentCount);
        type = registered == null ? null : new ProjectType(registered.FullName, registered.TypeParameterCount, (TypeKind)registered.Info.Kind, BaseTypeOf(registered));
        return type != null;
    }

    /// <summary>A project type found by its name, whatever its number of type parameters, as the solution's type data.</summary>
    public bool TryGetType(string name, out TypeResultData type)
    {
        type = null;
        string plain = ExpressionHelpers.RemoveTypeArguments((name ?? "").Trim());
        int typeArgumentCount = TypeReference.CountTypeArguments((name ?? "").Trim().Substring(plain.Length));
        RegisteredType registered = TypeRegistry.Instance.FindType(plain, typeArgumentCount);
        if (registered == null)
            return false;
        type = new TypeResultData(registered.FullName, registered.Info.Kind);
        return true;
    }

    public bool IsStruct(string name) => TypeRegistry.Instance.IsKind(name, TypeCategory.DotNetStructType);

    /// <summary>True for the project's structs and enums (copied by value).</summary>
    public bool IsValueType(string name) => IsStruct(name) || TypeRegistry.Instance.IsKind(name, TypeCategory.EnumType);

    public bool IsDelegate(string name, int typeArgumentCount) => Symbols.IsDelegate(name, typeArgumentCount);

    public DelegateSymbol GetDelegate(string name, int typeArgumentCount) => Symbols.FindDelegate(name, typeArgumentCount);

    public IReadOnlyList<IndexerInfo> GetIndexers(string fullName, int typeArgumentCount) => TypeRegistry.Instance.GetIndexers(fullName, typeArgumentCount);

    /// <summary>The operators the type declares, or null when it declares none.</summary>
    public IReadOnlyList<OperatorInfo> GetOperators(string name, int typeArgumentCount)
    {
        RegisteredType registered = TypeRegistry.Instance.FindType(name, typeArgumentCount);
        return registered != null && registered.Info.Operators.Count > 0 ? registered.Info.Operators : null;
    }

    /// <summary>
    /// The operators of the type named as written, looked up in the namespaces (innermost first) and then as
    /// written; null when it declares none.
    /// </summary>
    public IReadOnlyList<OperatorInfo> GetOperators(string typeName, IReadOnlyList<string> namespaces)
    {
        string plain = ExpressionHelpers.RemoveTypeArguments((typeName ?? "").Trim());
        int typeArgumentCount = TypeReference.CountTypeArguments((typeName ?? "").Trim().Substring(plain.Length));
        if (namespaces != null)
        {
            foreach (string namespaceName in namespaces)
            {
                IReadOnlyList<OperatorInfo> operators = GetOperators(namespaceName + "." + plain, typeArgumentCount);
                if (operators != null)
                    return operators;
            }
        }
        return GetOperators(plain, typeArgumentCount);
    }

    /// <summary>Adds the interfaces of the type found by its full name, with the interfaces those extend.</summary>
    public void AddImplementedTypes(string fullName, int typeArgumentCount, HashSet<TypeReference> implementedTypes)
        => AddImplementedTypes(TypeRegistry.Instance.FindTypeExact(fullName, typeArgumentCount), implementedTypes);

    /// <summary>Adds the interfaces of the type found by the name it is referred to with, with the interfaces those extend.</summary>
    public void AddImplementedTypesByName(string name, int typeArgumentCount, HashSet<TypeReference> implementedTypes)
        => AddImplementedTypes(TypeRegistry.Instance.FindType(name, typeArgumentCount), implementedTypes);

    private static void AddImplementedTypes(RegisteredType type, HashSet<TypeReference> implementedTypes)
    {
        if (type == null)
            return;
        foreach (TypeReference implemented in type.Info.Interfaces)
        {
            if (!implementedTypes.Add(implemented))
                continue;
            RegisteredType known = TypeRegistry.Instance.FindType(implemented.QualifiedName, implemented.TypeArgumentCount);
            if (known != null && known != type)
                AddImplementedTypes(known, implementedTypes);
        }
    }

    /// <summary>True when the method ("Method" of the current type, or "Type.Method") is a static method of the project.</summary>
    public bool IsStaticMethod(string method)
    {
        string text = (method ?? "").Trim();
        int dot = text.LastIndexOf('.');
        string methodName = dot > -1 ? text.Substring(dot + 1) : text;
        List<string> typeNames = new List<string>();
        if (dot > -1)
        {
            string typeName = text.Substring(0, dot);
            RegisteredType registered = TypeRegistry.Instance.FindType(typeName, 0);
            typeNames.Add(registered != null ? registered.FullName : typeName);
        }
        typeNames.Add(ConversionState.Instance.CurrentTypeName);
        foreach (string typeName in typeNames)
        {
            IReadOnlyList<MemberDeclaration> members = Symbols.GetMethods(typeName);
            if (members == null)
                continue;
            foreach (MemberDeclaration member in members)
            {
                if (member.Name == methodName && !member.Signature.IsProperty)
                    return member.Signature.IsStatic;
            }
        }
        return false;
    }

    private static TypeReference BaseTypeOf(RegisteredType type)
    {
        type.GetBaseType(out string baseName, out string baseTypeArguments);
        if (baseName.Length == 0)
            return null;
        RegisteredType known = TypeRegistry.Instance.FindType(baseName, TypeReference.CountTypeArguments(baseTypeArguments));
        string fullName = known != null ? known.FullName : baseName;
        return new TypeReference(baseName.Substring(baseName.LastIndexOf('.') + 1), baseName, fullName, baseTypeArguments);
    }
}
