/// <summary>Type argument lists ("&lt;A, B&gt;") and the resolution of a member's type from the type arguments that an expression gives.</summary>
internal static class GenericTypeUtility
{
    /// <summary>The text inside "&lt;...&gt;"; "" when the text is no type argument list.</summary>
    public static string GetInnerText(string typeArguments) => CSharpToPythonUtilities.GetTypeArgumentContent(typeArguments.Trim());

    public static int CountArguments(string typeArguments) => CSharpToPythonUtilities.CountTypeArguments(typeArguments);

    /// <summary>The type argument at the index; "" when there is none.</summary>
    public static string GetArgument(string typeArguments, int index) => CSharpToPythonUtilities.GetTypeArgumentAt(typeArguments.Trim(), index);

    /// <summary>The member an expression ends with, with its type arguments, without qualifier and argument list: "Get&lt;int&gt;" for "a.b.Get&lt;int&gt;(x)".</summary>
    public static string GetBaseName(string expression)
    {
        MemberAccessParser.MemberAccess access = MemberAccessParser.Parse(expression);
        return access.MemberName + access.TypeArguments;
    }

    /// <summary>
    /// Resolves a member's type (name, type arguments, suffix) whose resolution says it comes from the type arguments
    /// of the identifier that calls it ("Get&lt;int&gt;") or from those of the qualifier's type. False when unresolved.
    /// </summary>
    public static bool ResolveTypeParameters(string identifier, TypeArgResult resolution, string qualifier, ref string typeName, ref string typeArguments, ref string arraySuffix, bool inherited)
    {
        string methodTypeArguments = "";
        if (!string.IsNullOrEmpty(identifier))
        {
            TypeNameParser.SplitGenericType(identifier, out _, out methodTypeArguments);
        }
        return CSharpToPythonUtilities.TryResolveTypeArgument(methodTypeArguments, resolution, qualifier ?? "", ref typeName, ref typeArguments, ref arraySuffix, inherited);
    }
}
