using System.Text;

/// <summary>A constructor of a type declared in the code being converted, and the rewriting of its calls.</summary>
internal sealed class ConstructorSymbol
{
    public ConstructorSymbol(string typeName, string declaringTypeName, bool isStatic, int parameterCount, int requiredParameterCount,
        IReadOnlyList<Parameter> parameters, bool hasParamsArray)
    {
        DeclaringTypeName = declaringTypeName ?? "";
        Parameters = parameters;
        Descriptor = new MethodSignature(VariableDeclaration.ClassName(typeName ?? ""), false, false, false, parameterCount, requiredParameterCount,
            hasParamsArray, isStatic, false);
    }

    /// <summary>The constructor's name (the type's own name, without namespace, outer types and type arguments) and call shape.</summary>
    public MethodSignature Descriptor { get; }
    public string DeclaringTypeName { get; }
    public IReadOnlyList<Parameter> Parameters { get; }
    public bool IsStatic => Descriptor.IsStatic;

    /// <summary>True for the public parameterless constructor that C# gives a class or struct declaring no instance constructor.</summary>
    public bool IsImplicit { get; init; }

    /// <summary>Rewrites the constructor initializer "this(...)" at the given index as "self.__init__(...)"; true when it was.</summary>
    public bool ConvertThisCall(ref string statement, int thisCallIndex, StringBuilder prefix, List<string> lines, ref int insertedLines,
        bool isTopLevel, StatementContext context)
        => ReplaceCall(ref statement, thisCallIndex, "this".Length, Keywords.Self + ".__init__");

    /// <summary>Rewrites the constructor initializer "base(...)" at the given index as "super().__init__(...)"; true when it was.</summary>
    public bool ConvertBaseCall(ref string statement, ref int baseCallIndex, StringBuilder prefix, string baseTypeName, List<string> lines,
        ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        string replacement = "super().__init__";
        if (!ReplaceCall(ref statement, baseCallIndex, "base".Length, replacement))
            return false;
        baseCallIndex += replacement.Length;
        return true;
    }

    /// <summary>
    /// Rewrites the object creation "new Name(...)" whose type name starts at the given index (just after "new")
    /// as the Python call of the class by its full name: the path of the nested classes that its namespace and outer
    /// types become ("Demo.Name(...)"); true when it was.
    /// </summary>
    public bool ConvertObjectCreation(ref string statement, string shortName, int typeIndex, StringBuilder prefix, List<string> lines,
        ref int insertedLines, bool isTopLevel, StatementContext context)
    {
        int nameIndex = typeIndex;
        while (nameIndex < statement.Length && char.IsWhiteSpace(statement[nameIndex]))
            nameIndex++;
        int nameEnd = nameIndex;
        while (nameEnd < statement.Length && (char.IsLetterOrDigit(statement[nameEnd]) || statement[nameEnd] == '_' || statement[nameEnd] == '.'))
            nameEnd++;
        if (ExpressionHelpers.RemoveTypeArguments(statement.Substring(nameIndex, nameEnd - nameIndex)) != shortName &&
            !statement.Substring(nameIndex, nameEnd - nameIndex).EndsWith("." + shortName, StringComparison.Ordinal))
            return false;

        int open = SymbolReferences.ArgumentListAt(statement, nameEnd);
        if (open < 0 || !Descriptor.AcceptsArgumentCount(SymbolReferences.CountArguments(statement, open)))
            return false;

        int newIndex = typeIndex - Keywords.NewOperator.Length;
        if (newIndex < 0 || string.CompareOrdinal(statement, newIndex, Keywords.NewOperator, 0, Keywords.NewOperator.Length) != 0)
            return false;
        string pythonName = DeclaringTypeName.Length > 0 ? VariableDeclaration.ShortName(DeclaringTypeName) : statement.Substring(nameIndex, nameEnd - nameIndex);
        statement = statement.Substring(0, newIndex) + pythonName + statement.Substring(open);
        return true;
    }

    private bool ReplaceCall(ref string statement, int keywordIndex, int keywordLength, string replacement)
    {
        int open = SymbolReferences.ArgumentListAt(statement, keywordIndex + keywordLength);
        if (open < 0 || !Descriptor.AcceptsArgumentCount(SymbolReferences.CountArguments(statement, open)))
            return false;
        statement = statement.Substring(0, keywordIndex) + replacement + statement.Substring(open);
        return true;
    }

    public override string ToString() => DeclaringTypeName + "(" + Descriptor.ParameterCount + ")";
}
