/// <summary>A class, struct, interface or enum declared in the code being converted, with its base types.</summary>
internal sealed class TypeDeclaration
{
    public TypeDeclaration(string fullName, int nestingLevel, string sourceFile, TypeCategory symbolType, InheritedType baseClass, List<InheritedType> baseTypes)
    {
        FullName = fullName ?? "";
        NestingLevel = nestingLevel;
        SourceFile = sourceFile ?? "";
        SymbolType = symbolType;
        BaseClass = baseClass;
        BaseTypes = baseTypes;
    }

    public string FullName { get; }
    public int NestingLevel { get; }
    public string SourceFile { get; }
    public TypeCategory SymbolType { get; }
    public InheritedType BaseClass { get; }

    /// <summary>The implemented interfaces (and the base class), or null when there are none.</summary>
    public List<InheritedType> BaseTypes { get; }

    public override string ToString() => FullName;
}
