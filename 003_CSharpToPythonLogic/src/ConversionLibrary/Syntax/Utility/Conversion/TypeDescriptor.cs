/// <summary>
/// The declared type of a member or variable whose references are resolved: name, type arguments and array
/// suffix, how a type parameter in it resolves, the element type reached through an indexer, and the overloads of
/// a callable member.
/// </summary>
internal sealed class TypeDescriptor
{
    public TypeDescriptor(string typeName, string genericPart, string arraySuffix, TypeArgResult resolution, bool isInferred, IReadOnlyList<OverloadInfo> overloads)
    {
        TypeName = typeName ?? "";
        GenericPart = genericPart ?? "";
        ArraySuffix = arraySuffix ?? "";
        Resolution = resolution ?? new TypeArgResult(false, false, -1, -1, -1, -1);
        IsInferred = isInferred;
        Overloads = overloads;
    }

    public string TypeName { get; }
    public string GenericPart { get; }
    public string ArraySuffix { get; }
    public TypeArgResult Resolution { get; }

    /// <summary>The type was inferred from an initializer (var) rather than declared.</summary>
    public bool IsInferred { get; }

    public IReadOnlyList<OverloadInfo> Overloads { get; }

    /// <summary>The type of the elements of an array (one rank less) or of a collection (its last type argument); null when none.</summary>
    public TypeDescriptor ElementType
    {
        get
        {
            if (TryGetIndexedType(true, out string typeName, out string genericPart, out string arraySuffix))
                return new TypeDescriptor(typeName, genericPart, arraySuffix, null, IsInferred, null);
            return null;
        }
    }

    /// <summary>
    /// Gets the type reached through an indexer: the element type of an array; with isCollection, also char for a
    /// string and the last type argument of a generic collection. Returns false when the type has no indexer.
    /// </summary>
    public bool TryGetIndexedType(bool isCollection, out string typeName, out string genericPart, out string arraySuffix)
    {
        typeName = "";
        genericPart = "";
        arraySuffix = "";
        if (ArraySuffix.Length > 0)
        {
            int close = ArraySuffix.IndexOf(']');
            if (close < 0)
                return false;
            typeName = TypeName;
            genericPart = GenericPart;
            arraySuffix = ArraySuffix.Substring(close + 1);
            return true;
        }
        if (!isCollection)
            return false;
        if (DataType.FromTypeName(TypeName) == DataType.String)
        {
            typeName = "char";
            return true;
        }
        if (GenericPart.Length > 2)
        {
            List<string> arguments = LineScanner.SplitOutsideLiterals(GenericPart.Substring(1, GenericPart.Length - 2), ',', true);
            if (arguments.Count > 0)
            {
                ExpressionHelpers.SplitTypeExpression(arguments[^1], out typeName, out genericPart, out arraySuffix);
                return typeName.Length > 0;
            }
        }
        return false;
    }

    public override string ToString() => TypeName + GenericPart + ArraySuffix;
}
