using System.Reflection;

/// <summary>
/// Gives declared types the members of their base classes and base interfaces: declared bases along their whole
/// chain, .NET library base classes by reflection over the loaded assemblies.
/// </summary>
internal static class BaseClassResolver
{
    private static readonly string[] LibraryNamespaces =
    {
        "", "System.", "System.Collections.Generic.", "System.Collections.", "System.Collections.ObjectModel.", "System.IO.", "System.Text.",
        "System.ComponentModel.", "System.Threading.", "System.Threading.Tasks."
    };

    /// <summary>
    /// Makes the type and each declared type along its base chain inherit the members of its base, the base-most first;
    /// the user symbol table records the inherited fields, methods and properties under the type being declared too.
    /// </summary>
    public static void LoadUserBaseMembers(TypeInfo type)
    {
        var chain = new List<TypeInfo>();
        TypeInfo current = type;
        while (current != null && !chain.Contains(current))
        {
            chain.Add(current);
            current = TypeInfo.FindDeclaredType(current.BaseTypeName);
        }
        for (int i = chain.Count - 1; i >= 0; i--)
        {
            chain[i].InheritBaseMembers();
        }
        InheritSymbols(TypeRegistry.Instance.FindTypeExact(TypeContext.Instance.FullTypeName, TypeContext.Instance.TypeParameterCount), new List<RegisteredType>());
    }

    /// <summary>Records the members of the declared base types along the type's chain under the type, the base-most first.</summary>
    private static void InheritSymbols(RegisteredType type, List<RegisteredType> visited)
    {
        if (type == null || visited.Contains(type))
        {
            return;
        }
        visited.Add(type);
        type.GetBaseType(out string baseName, out string baseTypeArguments);
        if (baseName.Length == 0)
        {
            return;
        }
        RegisteredType baseType = TypeRegistry.Instance.FindType(baseName, TypeReference.CountTypeArguments(baseTypeArguments));
        if (baseType == null)
        {
            return;
        }
        InheritSymbols(baseType, visited);
        CSharpToPythonLogic.UserSymbolTable.Instance.InheritMembers(baseType.FullName, type.FullName);
    }

    /// <summary>
    /// Prepares the base class of the type being declared: a declared base gets its own inherited members first; the
    /// public members of a .NET base class are added to the type being declared.
    /// </summary>
    public static void LoadBaseClass(string baseTypeName, string baseTypeArguments, int typeArgumentCount)
    {
        TypeInfo declaredBase = TypeInfo.FindDeclaredType(baseTypeName);
        if (declaredBase != null)
        {
            LoadUserBaseMembers(declaredBase);
            return;
        }
        TypeInfo current = CurrentType();
        Type libraryType = FindLibraryType(baseTypeName, typeArgumentCount);
        if (current == null || libraryType == null)
        {
            return;
        }
        BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        foreach (PropertyInfo property in libraryType.GetProperties(flags))
        {
            if (property.GetIndexParameters().Length == 0 && !HasMember(current, property.Name, 0))
            {
                MethodInfo accessor = property.GetGetMethod() ?? property.GetSetMethod();
                current.AddProperty(property.Name, property.PropertyType.IsArray, SymbolOrigin.SystemAssemblyCode, accessor != null && accessor.IsStatic);
            }
        }
        foreach (MethodInfo method in libraryType.GetMethods(flags))
        {
            if (method.IsSpecialName)
            {
                continue;
            }
            ParameterInfo[] parameters = method.GetParameters();
            int required = 0;
            bool hasParams = false;
            foreach (ParameterInfo parameter in parameters)
            {
                if (ReflectionHelper.IsParamArray(parameter))
                {
                    hasParams = true;
                }
                else if (!parameter.IsOptional)
                {
                    required++;
                }
            }
            if (HasMember(current, method.Name, parameters.Length))
            {
                continue;
            }
            current.AddMethod(method.Name, method.ReturnType != typeof(void), required, hasParams ? int.MaxValue : parameters.Length, method.ReturnType.IsArray,
                SymbolOrigin.SystemAssemblyCode, method.IsStatic, "");
        }
    }

    /// <summary>
    /// Records a base interface of the interface being declared and gives it the members of that interface (and of
    /// the interfaces it extends) that it doesn't declare itself.
    /// </summary>
    public static void LoadInterfaceMembers(string qualifiedName, string name, string typeArguments)
    {
        TypeInfo current = CurrentType();
        if (current == null)
        {
            return;
        }
        current.AddInterface(new TypeReference(name, qualifiedName, qualifiedName, typeArguments));
        AddInterfaceMembers(current, TypeInfo.FindDeclaredType(qualifiedName) ?? TypeInfo.FindDeclaredType(name), new List<TypeInfo> { current });
    }

    private static void AddInterfaceMembers(TypeInfo target, TypeInfo source, List<TypeInfo> visited)
    {
        if (source == null || visited.Contains(source))
        {
            return;
        }
        visited.Add(source);
        foreach (MemberDeclaration member in source.Members)
        {
            MethodSignature signature = member.Signature;
            if (HasMember(target, signature._name, signature.ParameterCount))
            {
                continue;
            }
            if (signature.IsProperty)
            {
                target.AddProperty(signature._name, member.ReturnsArray, member.Origin, signature.IsStatic);
            }
            else
            {
                target.AddMethod(signature._name, member.HasReturnValue, signature.RequiredParameterCount, signature.MaximumArgumentCount, member.ReturnsArray,
                    member.Origin, signature.IsStatic, member.SignatureKey);
            }
        }
        foreach (TypeReference baseInterface in source.Interfaces)
        {
            AddInterfaceMembers(target, TypeInfo.FindDeclaredType(baseInterface.QualifiedName) ?? TypeInfo.FindDeclaredType(baseInterface.Name), visited);
        }
    }

    private static TypeInfo CurrentType()
        => TypeInfo.FindDeclaredType(TypeContext.Instance.QualifiedTypeName) ?? TypeInfo.FindDeclaredType(TypeContext.Instance.GetTypeName());

    private static bool HasMember(TypeInfo type, string name, int parameterCount)
    {
        foreach (MemberDeclaration member in type.Members)
        {
            if (member.Signature._name == name && member.Signature.ParameterCount == parameterCount)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The runtime type of a .NET class named as written (keyword, short or full name) with the given number of type parameters.</summary>
    private static Type FindLibraryType(string typeName, int typeArgumentCount)
    {
        string name = BuiltInTypes.GetSystemName(ExpressionHelpers.RemoveTypeArguments(typeName.Trim()));
        if (name.StartsWith("global::", StringComparison.Ordinal))
        {
            name = name.Substring("global::".Length);
        }
        string metadataName = TypeNameParser.MakeGenericName(name, typeArgumentCount);
        Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (string prefix in LibraryNamespaces)
        {
            foreach (Assembly assembly in assemblies)
            {
                Type type = assembly.GetType(prefix + metadataName, false);
                if (type != null && type.IsPublic && type.IsClass)
                {
                    return type;
                }
            }
        }
        return null;
    }
}
