using System.Collections.Generic;

/// <summary>
/// The local variables that the converters declare as they convert method bodies (parameters, out arguments,
/// loop and pattern variables), kept in the user symbol table's list of locals. The converters record them under
/// several names, with the type given as name, type argument list and array suffix.
/// </summary>
internal sealed class VariableTracker
{
    public static VariableTracker Instance { get; } = new VariableTracker();

    public static VariableTracker Current => Instance;

    /// <summary>The local variables of the program being converted.</summary>
    public static VariableTracker LocalVariables => Instance;

    private VariableTracker()
    {
    }

    private static CSharpToPythonLogic.UserSymbolTable Symbols => CSharpToPythonLogic.UserSymbolTable.Instance;

    /// <summary>
    /// Records a local variable: its name, the type argument list and array suffix of its type, whether it is a
    /// loop variable, the type name, whether it is a constant and the depth of its block scope.
    /// </summary>
    public VariableDeclaration Add(string name, string typeArguments, string arraySuffix, bool isLoopVariable, string typeName, bool isConstant, int scopeDepth)
        => Symbols.AddLocalVariable(name, typeName + arraySuffix, typeArguments, isLoopVariable, typeName + typeArguments + arraySuffix, isConstant, scopeDepth);

    public VariableDeclaration AddLocal(string name, string typeArguments, string arraySuffix, bool isLoopVariable, string typeName, bool isConstant, int scopeDepth)
        => Add(name, typeArguments, arraySuffix, isLoopVariable, typeName, isConstant, scopeDepth);

    public VariableDeclaration Declare(string name, string typeArguments, string arraySuffix, bool isLoopVariable, string typeName, bool isConstant, int scopeDepth)
        => Add(name, typeArguments, arraySuffix, isLoopVariable, typeName, isConstant, scopeDepth);

    /// <summary>Records a parameter as a local variable: its full type as written, its type argument list and its type name.</summary>
    public VariableDeclaration AddVariable(string name, string declaredType, string typeArguments, bool isLoopVariable, string typeName, bool isConstant, int scopeDepth)
    {
        ExpressionHelpers.SplitTypeExpression(declaredType ?? "", out _, out _, out string arraySuffix);
        return Symbols.AddLocalVariable(name, typeName + arraySuffix, typeArguments, isLoopVariable, declaredType, isConstant, scopeDepth);
    }

    public bool IsDeclared(string name) => !string.IsNullOrEmpty(name) && Symbols.IsLocalVariable(name);

    /// <summary>True when the variable (or the element it indexes) is of a value type.</summary>
    public bool IsValueType(string name) => !string.IsNullOrEmpty(name) && Symbols.IsVariableOfValueType(name);

    /// <summary>
    /// Tells what an argument expression is: not a plain name (<paramref name="isExpression"/>), an indexed
    /// variable (<paramref name="isIndexer"/>) or a property (<paramref name="isProperty"/>).
    /// </summary>
    public void AnalyzeArgument(string argument, out bool isExpression, out bool isIndexer, out bool isProperty)
    {
        string text = (argument ?? "").Trim();
        foreach (string keyword in new[] { Keyword.Ref, Keyword.Out, "in" })
        {
            if (StringExtensions.StartsWithOrdinal(text, keyword + " "))
            {
                List<string> parts = StringHelper.SplitOutsideBrackets(text.Substring(keyword.Length + 1).Trim(), ' ', false);
                text = parts[parts.Count - 1].Trim();
                break;
            }
        }
        isExpression = text.Length > 0 && !Identifiers.IsIdentifier(text);
        isIndexer = false;
        isProperty = false;
        if (text.Length == 0)
            return;
        VariableDeclaration variable = Symbols.FindVariable(text, out bool isInvoked, out bool isIndexed);
        if (variable != null)
        {
            isIndexer = isIndexed;
            isExpression = isExpression && !(isIndexed && !isInvoked);
            return;
        }
        isProperty = Symbols.IsPlainProperty(text);
        if (!isProperty && text.EndsWith(']'))
            isIndexer = true;
    }

    /// <summary>Ends a conversion: the locals of its last method are dropped.</summary>
    public static void EndConversion()
    {
        Symbols.ClearLocalVariables();
    }
}
