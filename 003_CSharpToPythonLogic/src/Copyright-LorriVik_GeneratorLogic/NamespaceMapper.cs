/// <summary>The namespaces met in the converted code, kept when they become Python packages.</summary>
internal static class NamespaceMapper
{
    private static readonly HashSet<string> RegisteredNamespaces = new HashSet<string>();

    public static NamespaceMode Mode { get; set; } = NamespaceMode.None;

    /// <summary>Records a namespace and the namespaces that enclose it (its parent packages).</summary>
    public static void RegisterNamespace(string namespaceName)
    {
        foreach (string name in Namespaces.Split(namespaceName))
        {
            RegisteredNamespaces.Add(name);
        }
    }
}
