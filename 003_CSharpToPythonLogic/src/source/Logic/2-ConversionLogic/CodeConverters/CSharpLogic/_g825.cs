/// <summary>The base of the details kept about a converted type: its name, namespace, kind and base types.</summary>
internal abstract class _g825
{
    protected _g825(string name, string parentNamespace, TypeCategory typeKind, IReadOnlyList<string> baseTypes)
    {
        Name = name ?? "";
        Namespace = parentNamespace ?? "";
        _g294 = typeKind;
        BaseTypes = baseTypes ?? Array.Empty<string>();
    }

    public string Name { get; }
    public string Namespace { get; }

    /// <summary>The kind of the type (class, struct, interface...).</summary>
    public TypeCategory _g294 { get; }

    public IReadOnlyList<string> BaseTypes { get; }

    public string FullName => Namespace.Length > 0 ? Namespace + "." + Name : Name;

    public override string ToString() => FullName;
}
