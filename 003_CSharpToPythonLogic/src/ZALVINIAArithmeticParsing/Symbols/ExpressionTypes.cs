/// <summary>Resolves the qualifier of a member access to the user type it refers to or whose value it holds.</summary>
internal static class ExpressionTypes
{
    /// <summary>
    /// Returns the type of the qualifier: "this" and "base" give the current and base type, a type name gives that
    /// type (isTypeReference true), and with includeVariables a local variable or field gives its type (the element
    /// type when it is indexed); a type of the code is given by its full name. Returns null when the qualifier can't
    /// be resolved.
    /// </summary>
    public static ResolvedType ResolveType(string qualifier, out bool isTypeReference, bool includeVariables)
    {
        isTypeReference = false;
        string text = qualifier.Trim();
        if (text.Length == 0)
            return null;

        if (text == Keywords.This)
            return new ResolvedType(ConversionState.Instance.CurrentTypeName, "");
        if (text == Keywords.Base)
            return ConversionState.Instance.BaseTypeName.Length > 0 ? new ResolvedType(ConversionState.Instance.BaseTypeName, "") : null;

        string typeName = UserSymbolTable.Instance.FindFullTypeName(ExpressionHelpers.RemoveTypeArguments(text));
        if (CSharpDeclarationAnalysis.IsTypeText(text) && typeName != null)
        {
            isTypeReference = true;
            return new ResolvedType(typeName, "");
        }

        if (!includeVariables)
            return null;
        VariableDeclaration variable = UserSymbolTable.Instance.FindVariable(text, out bool isInvoked, out bool isIndexed);
        if (variable == null || isInvoked)
            return null;
        TypeInfo variableType = isIndexed ? variable.Type.ElementType : variable.Type;
        if (variableType == null || variableType.TypeName.Length == 0)
            return null;
        return new ResolvedType(UserSymbolTable.Instance.FindFullTypeName(variableType.TypeName) ?? variableType.TypeName, "");
    }
}
