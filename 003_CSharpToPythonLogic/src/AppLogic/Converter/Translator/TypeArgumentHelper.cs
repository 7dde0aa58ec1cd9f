/// <summary>Reads type argument lists ("&lt;A, B&gt;") and array suffixes, and resolves type parameters by a call's type arguments.</summary>
internal static class TypeArgumentHelper
{
    /// <summary>The last top-level type argument of "&lt;A, B&gt;" (the element type of a collection); "" when there is none.</summary>
    public static string GetLast(string typeArguments)
    {
        List<string> arguments = TypeNameParser.SplitTypeArguments(typeArguments ?? "");
        return arguments.Count > 0 ? arguments[arguments.Count - 1] : "";
    }

    /// <summary>The number of top-level type arguments in "&lt;A, B&gt;".</summary>
    public static int Count(string typeArguments) => CSharpToPythonUtilities.CountTypeArguments(typeArguments);

    /// <summary>The number of dimensions of the first rank of an array suffix: 1 for "[]" and "[][]", 2 for "[,]"; 0 for none.</summary>
    public static int GetArrayRank(string arraySuffix)
    {
        int open = arraySuffix.IndexOf('[');
        if (open < 0)
        {
            return 0;
        }
        int rank = 1;
        for (int i = open + 1; i < arraySuffix.Length && arraySuffix[i] != ']'; i++)
        {
            if (arraySuffix[i] == ',')
            {
                rank++;
            }
        }
        return rank;
    }

    /// <summary>
    /// Resolves the type parameters of a parameter's type (name, type arguments, suffix) by the type arguments of the
    /// call, or else by those of the type the method is called on. False when nothing was resolved.
    /// </summary>
    public static bool TryResolveTypeArguments(string currentType, string declaredType, string typeArguments, ref string typeName, ref string typeQualifier, ref string arraySuffix, bool allowPartial)
    {
        string arguments = typeArguments ?? "";
        if (arguments.Length == 0 && currentType != null)
        {
            TypeNameParser.SplitGenericType(currentType, out _, out arguments);
        }
        if (arguments.Length == 0)
        {
            return false;
        }
        if (!string.IsNullOrEmpty(declaredType))
        {
            TypeNameParser.SplitTypeName(declaredType, out string declaredName, out string declaredArguments, out string declaredSuffix);
            if (declaredName.Length > 0 && GenericTypeResolver.TryResolveByConvention(arguments, ref declaredName, ref declaredArguments, ref declaredSuffix, allowPartial))
            {
                typeName = declaredName;
                typeQualifier = declaredArguments;
                arraySuffix = declaredSuffix;
                return true;
            }
            return false;
        }
        return GenericTypeResolver.TryResolveByConvention(arguments, ref typeName, ref typeQualifier, ref arraySuffix, allowPartial);
    }
}
