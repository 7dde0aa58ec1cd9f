/// <summary>Namespace names as C# name lookup walks them.</summary>
internal static class Namespaces
{
    /// <summary>
    /// The namespace and the namespaces that enclose it, innermost first: "A.B.C" gives "A.B.C", "A.B" and "A";
    /// an empty list for no namespace.
    /// </summary>
    public static IReadOnlyList<string> Split(string namespaceName)
    {
        var namespaces = new List<string>();
        string name = (namespaceName ?? "").Trim();
        if (name.StartsWith("global::", StringComparison.Ordinal))
        {
            name = name.Substring("global::".Length);
        }
        while (name.Length > 0)
        {
            namespaces.Add(name);
            int dot = name.LastIndexOf('.');
            name = dot > -1 ? name.Substring(0, dot) : "";
        }
        return namespaces;
    }
}
