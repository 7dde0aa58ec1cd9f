/// <summary>A type declared in the project: its name, namespace, kind and type parameters, and the key it is registered under.</summary>
internal sealed class TypeDeclarationInfo
{
    public TypeDeclarationInfo(string name, string @namespace, TypeCategory kind, IReadOnlyList<string> typeParameters)
    {
        Name = name ?? "";
        Namespace = @namespace ?? "";
        Kind = kind;
        TypeParameters = typeParameters;
    }

    public string Name { get; }
    public string Namespace { get; }
    public TypeCategory Kind { get; }
    public IReadOnlyList<string> TypeParameters { get; }

    /// <summary>The full name with the number of type parameters ("Ns.Name`2"), unique per declared type.</summary>
    public string Key
    {
        get
        {
            string fullName = Namespace.Length > 0 ? Namespace + "." + Name : Name;
            int count = TypeParameters?.Count ?? 0;
            return count > 0 ? fullName + "`" + count : fullName;
        }
    }

    public override string ToString() => Key;
}
