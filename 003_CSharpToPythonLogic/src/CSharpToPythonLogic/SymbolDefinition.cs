/// <summary>
/// The type of a declared member's value, as the final pass converts the member's uses: the type name, type
/// arguments and suffix, with the surroundings of the member.
/// </summary>
internal sealed class SymbolDefinition
{
    public SymbolDefinition(string typeName, string typeArguments, string typeSuffix, StructuralEnvironment environment, bool isObjectIdentifier)
    {
        TypeName = typeName ?? "";
        TypeArguments = typeArguments ?? "";
        TypeSuffix = typeSuffix ?? "";
        Environment = environment ?? new StructuralEnvironment();
        IsObjectIdentifier = isObjectIdentifier;
    }

    public string TypeName { get; }
    public string TypeArguments { get; }
    public string TypeSuffix { get; }
    public StructuralEnvironment Environment { get; }

    /// <summary>The member is itself an object identifier (its uses are accesses of its members).</summary>
    public bool IsObjectIdentifier { get; }

    /// <summary>The type parameters in scope of the member, which its type may use.</summary>
    public IReadOnlyList<string> GenericParameters => Environment.TypeParameters;

    public bool IsReadOnly => !Environment.CanWrite;
    public bool IsWriteOnly => !Environment.CanRead;

    /// <summary>
    /// Converts the use of a value of the symbol's type that spans [start, end) in the code line (its member
    /// accesses, indexers, calls and casts) to Python.
    /// </summary>
    public static void ProcessUsage(SymbolDefinition symbol, ref string codeLine, bool isTopLevel, ref int startIndex, ref int endIndex, string ownerName,
        List<string> insertedLines, ref int lineOffset, ConversionContext context)
        => ExpressionTypeInfo.ConvertExpression(new ExpressionTypeInfo(symbol.TypeName, symbol.TypeArguments, symbol.TypeSuffix, new TypeOptions(), symbol.TypeName.IndexOf('.') > -1),
            ref codeLine, isTopLevel, ref startIndex, ref endIndex, ownerName, insertedLines, ref lineOffset, ConversionState.Instance);

    public override string ToString() => TypeName + TypeArguments + TypeSuffix;
}
