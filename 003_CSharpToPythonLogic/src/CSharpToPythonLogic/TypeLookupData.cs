/// <summary>
/// The type that an expression was resolved to: its name, its type arguments ("&lt;...&gt;" or "") and its array suffix ("[]" or "").
/// </summary>
internal sealed class TypeLookupData
{
    public string TypeName { get; }
    public string TypeArguments { get; }
    public string ArraySuffix { get; }

    public TypeLookupData(string typeName, string typeArguments, string arraySuffix)
    {
        TypeName = typeName;
        TypeArguments = typeArguments;
        ArraySuffix = arraySuffix;
    }
}
