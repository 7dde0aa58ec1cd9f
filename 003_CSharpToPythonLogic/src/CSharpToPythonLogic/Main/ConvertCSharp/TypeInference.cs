/// <summary>The type of a value expression, and the declaration of a variable that holds a value.</summary>
internal static class TypeInference
{
    /// <summary>
    /// The declaration of a variable that holds the value: modifiers ("" or, when <paramref name="allowConstant"/>,
    /// "const " for a literal), type name with its type arguments, and the array suffix that separates the type from
    /// the variable name. False when the value's type isn't known.
    /// </summary>
    /// <param name="useSymbolTables">The type of a variable, member or call may come from the symbol tables; else only literals, creations and casts give one.</param>
    public static bool TryGetDeclaration(string value, out string modifiers, out string typeName, out string separator, bool useSymbolTables, bool allowConstant)
    {
        modifiers = "";
        typeName = "";
        separator = "";
        string text = (value ?? "").Trim();
        if (!TryInferValueType(text, out string name, out string typeArguments, out string arraySuffix))
        {
            return false;
        }
        if (!useSymbolTables && !CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(text, out _, out _, out _, false, true))
        {
            return false;
        }
        if (allowConstant && CSharpDeclarationAnalysis.LiteralType(text) != DataType.None)
        {
            modifiers = "const ";
        }
        typeName = name + typeArguments;
        separator = arraySuffix;
        return true;
    }

    /// <summary>
    /// The type of a value expression (name, type arguments, array suffix); false when it isn't known. Unlike
    /// <see cref="ExpressionTypeInference.TryInferType"/>, a name that no symbol table knows doesn't count as its own type.
    /// </summary>
    internal static bool TryInferValueType(string expression, out string typeName, out string typeArguments, out string arraySuffix)
    {
        string text = (expression ?? "").Trim();
        if (ExpressionTypeInference.TryInferType(text, out typeName, out typeArguments, out arraySuffix, false, false) &&
            (typeName + typeArguments + arraySuffix).Replace(" ", "") != text.Replace(" ", ""))
        {
            return true;
        }
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        return false;
    }
}
