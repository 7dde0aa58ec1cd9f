/// <summary>Type names as the symbol tables and the operator conversion read them: their parts, the built-in types, and the type of an operand.</summary>
internal static class TypeNames
{
    private static readonly HashSet<string> OtherBuiltInTypes = new HashSet<string>(StringComparer.Ordinal)
    {
        "string", "object", "dynamic", "String", "Object", "System.String", "System.Object"
    };

    /// <summary>True for the C# simple types (numeric types, bool and char), written as keywords or System names.</summary>
    public static bool IsPrimitive(string typeName) => BuiltInTypes.IsSimple(typeName);

    /// <summary>True for the other C# built-in types: string, object and dynamic.</summary>
    public static bool IsBuiltIn(string typeName) => OtherBuiltInTypes.Contains(typeName.Trim());

    public static string RemoveTypeArguments(string name) => ExpressionHelpers.RemoveTypeArguments(name);

    /// <summary>The expression that ends just before the '.' at dotIndex ("this.items" for "this.items.Add").</summary>
    public static string GetExpressionBeforeDot(string text, int dotIndex, QualifierOptions options)
        => PythonNameHelpers.GetPrecedingExpression(text, dotIndex, options);

    /// <summary>Splits "Func&lt;int&gt;" into "Func" and "&lt;int&gt;".</summary>
    public static void SplitTypeArguments(string typeName, out string name, out string typeArguments)
        => TypeNameParser.SplitGenericType(typeName, out name, out typeArguments);

    /// <summary>Splits "List&lt;int&gt;[]" into "List", "[]" and "&lt;int&gt;".</summary>
    public static void SplitTypeName(string typeText, out string typeName, out string arraySuffix, out string typeArguments)
        => TypeNameParser.SplitTypeName(typeText, out typeName, out typeArguments, out arraySuffix);

    /// <summary>
    /// The type of the operand expression, split into the type's name with its type arguments, the namespace to look
    /// the type up in (the type's own when the inferred name is qualified, else the namespace being converted) and its
    /// array suffix. False when the type is not known.
    /// </summary>
    public static bool Split(string operand, out string typeName, out string namespaceName, out string arraySuffix, bool asTypeName, bool visualBasicArrays)
    {
        namespaceName = "";
        if (!ExpressionTypeInference.TryInferType(operand, out string name, out string typeArguments, out arraySuffix, asTypeName, visualBasicArrays))
        {
            typeName = "";
            return false;
        }

        int lastDot = name.LastIndexOf('.');
        typeName = name.Substring(lastDot + 1) + typeArguments;
        namespaceName = lastDot > 0 ? name.Substring(0, lastDot) : TypeContext.Instance.NamespaceName;
        return true;
    }
}
