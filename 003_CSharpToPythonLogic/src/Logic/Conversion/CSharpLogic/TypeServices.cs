/// <summary>Resolves a member's declared type through the type of the expression that qualifies it.</summary>
internal static class TypeServices
{
    /// <summary>
    /// Resolves the type parameters in the member's type (given by name, type arguments and suffix, as declared in
    /// <paramref name="declared"/>) by the method's type arguments or by the type arguments of the qualifier's type
    /// ("items" of type List&lt;int&gt; for a member of type T gives int). False when nothing was resolved.
    /// </summary>
    public static bool TryResolveQualifiedType(string methodTypeArguments, TypeName declared, string qualifier, ref string typeName, ref string typeArguments, ref string arraySuffix, bool allowPartial)
    {
        string name = typeName;
        string arguments = typeArguments;
        string suffix = arraySuffix;
        if (declared != null && declared.Name.Length > 0)
        {
            name = declared.Name;
            arguments = declared.TypeArguments;
        }
        string resolvingArguments = methodTypeArguments ?? "";
        if (resolvingArguments.Length == 0 && !string.IsNullOrEmpty(qualifier) && qualifier != Keywords.Self && qualifier != "this")
        {
            if (!TypeInference.TryInferValueType(qualifier, out _, out resolvingArguments, out string qualifierSuffix) || qualifierSuffix.Length > 0)
            {
                return false;
            }
        }
        if (resolvingArguments.Length == 0 || !GenericTypeResolver.TryResolveByConvention(resolvingArguments, ref name, ref arguments, ref suffix, allowPartial))
        {
            return false;
        }
        typeName = name;
        typeArguments = arguments;
        arraySuffix = suffix;
        return true;
    }

    /// <summary>The number of top-level type arguments in "&lt;A, B&gt;".</summary>
    public static int CountTypeArguments(string typeArguments) => CSharpToPythonUtilities.CountTypeArguments(typeArguments);
}
