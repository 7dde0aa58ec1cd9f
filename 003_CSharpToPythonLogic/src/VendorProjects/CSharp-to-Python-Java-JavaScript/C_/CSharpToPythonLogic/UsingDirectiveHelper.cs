/// <summary>What the target of a using directive is, for its conversion to a Python import.</summary>
internal static class UsingDirectiveHelper
{
    /// <summary>
    /// Tells what <paramref name="token"/>, the target of a using directive (a namespace, or with an alias also a type,
    /// possibly with type arguments), is:
    /// <paramref name="isNamespace"/> is true for a namespace that needs no Python import: one of the .NET libraries or
    /// a referenced assembly, or, for a directive without alias (whose target is always a namespace), one that a global
    /// using of the conversion imports already; <paramref name="isGlobalImport"/> is true for the latter;
    /// <paramref name="isType"/> is true for an alias of a type (of the converted code, of a referenced assembly, a
    /// constructed generic or a built-in type), and <paramref name="name"/> is then the namespace (the Python module)
    /// that declares it ("" for a built-in type).
    /// </summary>
    public static void GetUsingInformation(string token, bool hasAlias, out bool isNamespace, out bool isGlobalImport, out bool isType, out string name)
    {
        isNamespace = false;
        isGlobalImport = false;
        isType = false;
        name = "";

        string target = token.Trim().TrimEnd(';').Trim();
        if (target.StartsWith("global::", StringComparison.Ordinal))
            target = target.Substring("global::".Length);

        TypeNameParser.SplitTypeName(target, out string typeName, out string typeArguments, out string arraySuffix);
        if (typeName.Length == 0)
            return;

        if (!hasAlias)
        {
            isGlobalImport = GlobalUsings.ImportsNamespace(typeName);
            isNamespace = isGlobalImport || GlobalUsings.IsLibraryName(typeName);
            return;
        }

        int typeArgumentCount = TypeNameParser.CountTypeArguments(typeArguments);
        string qualifier = TypeNameParser.GetQualifier(typeName);

        if (arraySuffix.Length > 0 || BuiltInTypes.GetSystemName(typeName) != typeName || typeName == "dynamic")
        {
            isType = true;
            return;
        }

        RegisteredType userType = TypeRegistry.Instance.FindType(typeName, typeArgumentCount);
        if (userType != null)
        {
            isType = true;
            name = DeclaringNamespace(userType.FullName, userType.QualifiedName);
            return;
        }

        if (typeArgumentCount > 0 || (qualifier.Length > 0 && NamespaceCatalog.ContainsType(qualifier, TypeNameParser.GetUnqualifiedName(typeName))))
        {
            isType = true;
            name = qualifier;
            return;
        }

        isNamespace = GlobalUsings.IsLibraryName(typeName);
    }

    /// <summary>The namespace part of a type's full name ("MyApp.Models" for "MyApp.Models.Outer.Inner" with "Outer.Inner").</summary>
    private static string DeclaringNamespace(string fullName, string qualifiedName)
    {
        if (fullName.Length > qualifiedName.Length && fullName.EndsWith("." + qualifiedName, StringComparison.Ordinal))
            return fullName.Substring(0, fullName.Length - qualifiedName.Length - 1);
        return TypeNameParser.GetQualifier(fullName);
    }
}
