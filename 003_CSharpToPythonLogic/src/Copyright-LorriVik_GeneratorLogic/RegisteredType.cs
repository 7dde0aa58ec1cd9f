using System.Collections.Generic;

/// <summary>
/// A type of the code being converted as <see cref="TypeRegistry"/> keeps it. The callers of the registry see it
/// as the type model they work with: the analysis pass as its <see cref="TypeInfo"/>, the type-scope converter as
/// a <see cref="TypeEntry"/>, the argument checks as a <see cref="TypeDefinition"/>.
/// </summary>
internal sealed class RegisteredType
{
    public RegisteredType(TypeInfo info, string fullName, int typeParameterCount)
    {
        Info = info;
        FullName = fullName;
        TypeParameterCount = typeParameterCount;
    }

    public TypeInfo Info { get; }

    public string Name => Info.Name;

    /// <summary>The type's name with its outer types ("Outer.Inner").</summary>
    public string QualifiedName => Info.QualifiedName;

    /// <summary>The type's name with its namespace and outer types.</summary>
    public string FullName { get; }

    public int TypeParameterCount { get; }

    /// <summary>The members as the type-scope converter's definitions (methods and properties).</summary>
    public IReadOnlyList<MemberDefinition> Members
    {
        get
        {
            // A new list is built on every read, so changes made to it are lost.
            List<MemberDefinition> members = new List<MemberDefinition>();
            foreach (MemberDeclaration member in Info.Members)
            {
                MethodSignature signature = member.Signature;
                // Only a property without a setter is read-only. Methods never are.
                members.Add(new MemberDefinition(signature._name, false, signature.IsProperty, signature.HasParamArray, signature.RequiredParameterCount,
                    signature.MaximumArgumentCount, signature.IsStatic, signature.IsProperty && !member.HasSetter, AccessOf(member), member.IsExtensionMethod));
            }
            return members;
        }
    }

    /// <summary>The base type and interfaces as the registry knows them (base type first).</summary>
    public List<string> InterfaceNames
    {
        get
        {
            List<string> names = new List<string>();
            foreach (TypeReference implemented in Info.Interfaces)
                names.Add(implemented.FullTypeName);
            return names;
        }
    }

    /// <summary>
    /// A null registered type converts to null.
    /// </summary>
    public static implicit operator TypeInfo(RegisteredType type) => type?.Info;

    /// <summary>The base type's name as written, and its type argument list ("" when the type has no known base type).</summary>
    public void GetBaseType(out string baseName, out string baseTypeArguments)
    {
        baseName = Info.BaseTypeName;
        baseTypeArguments = Info.BaseTypeArguments;
        // When the declaration names no base type, the registry's base type symbol is split into
        // name and type arguments.
        if (baseName.Length == 0)
            ExpressionHelpers.SplitTypeExpression(TypeRegistry.Instance.GetBaseTypeSymbol(FullName), out baseName, out baseTypeArguments, out _);
    }

    public static implicit operator TypeEntry(RegisteredType type)
    {
        if (type == null)
            return null;
        type.GetBaseType(out string baseName, out string baseTypeArguments);
        TypeReference baseType = baseName.Length > 0
            ? new TypeReference(baseName.Substring(baseName.LastIndexOf('.') + 1), baseName, TypeRegistry.Instance.FindType(baseName, TypeReference.CountTypeArguments(baseTypeArguments))?.QualifiedName ?? baseName, baseTypeArguments)
            : null;
        return new TypeEntry(type.Name, type.QualifiedName, type.TypeParameterCount, baseType, type.InterfaceNames, null, type.FullName);
    }

    public static implicit operator TypeDefinition(RegisteredType type)
    {
        if (type == null)
            return null;
        TypeDefinition definition = new TypeDefinition(type.Name, null, default, null) { FullName = type.FullName };
        type.GetBaseType(out string baseName, out string baseTypeArguments);
        if (baseName.Length > 0)
        {
            RegisteredType baseType = TypeRegistry.Instance.FindType(baseName, TypeReference.CountTypeArguments(baseTypeArguments));
            // The base definition holds only names. Its full name falls back to the written name
            // when the registry does not know the type.
            definition.BaseType = new TypeDefinition(baseName, null, default, null) { FullName = baseType != null ? baseType.FullName : baseName };
        }
        foreach (TypeReference implemented in type.Info.Interfaces)
            definition.Interfaces.Add(new InterfaceDefinition(implemented.FullTypeName, implemented.TypeArgumentCount));
        return definition;
    }

    private static MemberAccess AccessOf(MemberDeclaration member)
    {
        // The padding makes only whole words match. "private protected" gives Private and
        // "protected internal" gives Protected. No access modifier gives Public.
        string modifiers = " " + member.Modifiers.Text + " ";
        if (modifiers.Contains(" private ", System.StringComparison.Ordinal))
            return MemberAccess.Private;
        if (modifiers.Contains(" protected ", System.StringComparison.Ordinal))
            return MemberAccess.Protected;
        if (modifiers.Contains(" internal ", System.StringComparison.Ordinal))
            return MemberAccess.Internal;
        return MemberAccess.Public;
    }

    public override string ToString() => FullName;
}
