/// <summary>A type's C# name split into its name, its type arguments ("&lt;System.Int32&gt;") and its array suffix ("[]").</summary>
internal sealed class TypeNameParts
{
    public string Name { get; }
    public string GenericArguments { get; }
    public string ArraySuffix { get; }

    public TypeNameParts(string name, string genericArguments, string arraySuffix)
    {
        Name = name;
        GenericArguments = genericArguments;
        ArraySuffix = arraySuffix;
    }
}
