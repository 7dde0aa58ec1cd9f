/// <summary>The type a variable or literal owner of a member access resolves to.</summary>
internal sealed class VarLiteralInfo
{
    public VarLiteralInfo(string typeName, string genericArguments, string arraySuffix)
    {
        TypeName = typeName ?? "";
        GenericArguments = genericArguments ?? "";
        ArraySuffix = arraySuffix ?? "";
    }

    public string TypeName { get; }
    public string GenericArguments { get; }
    public string ArraySuffix { get; }

    public override string ToString() => TypeName + GenericArguments + ArraySuffix;
}
