/// <summary>The type an expression was resolved to: its name as the symbol tables key it, its short name and its namespace.</summary>
internal sealed class ResolvedType
{
    public ResolvedType(string typeName, string @namespace)
    {
        TypeName = typeName ?? "";
        Namespace = @namespace ?? "";
        string plain = ExpressionHelpers.RemoveTypeArguments(TypeName);
        Name = plain.Substring(plain.LastIndexOf('.') + 1);
    }

    /// <summary>The type name as the symbol tables key it (namespace and outer types included).</summary>
    public string TypeName { get; }
    public string Name { get; }
    public string Namespace { get; }

    public override string ToString() => (Namespace.Length > 0 ? Namespace + "." : "") + TypeName;
}
