/// <summary>Where the declarations being converted stand.</summary>
internal sealed class DeclarationContext
{
    public static DeclarationContext Instance { get; } = new DeclarationContext();

    private DeclarationContext()
    {
    }

    /// <summary>The qualified name of the innermost open scope: the type (with its outer types) or, outside types, the namespace.</summary>
    public string CurrentScope
    {
        get
        {
            string type = TypeContext.Instance.QualifiedTypeName;
            return type.Length > 0 ? type : TypeContext.Instance.NamespaceName;
        }
    }
}
