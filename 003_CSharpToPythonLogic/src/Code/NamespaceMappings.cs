/// <summary>
/// The namespaces conversion assumes imported, each standing for the assembly of the same name (AssemblyManager
/// maps a namespace to the assembly that really holds it where it knows better).
/// </summary>
public sealed class NamespaceMappings
{
    public static NamespaceMappings Instance { get; } = new NamespaceMappings();

    private NamespaceMappings()
    {
    }

    public IReadOnlyList<string> MappedAssemblyNames
    {
        get
        {
            var names = new List<string>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string namespaceName in ConverterOptions.ImportedNamespaces)
            {
                if (namespaceName.Length > 0 && seen.Add(namespaceName))
                {
                    names.Add(namespaceName);
                }
            }
            return names;
        }
    }
}
