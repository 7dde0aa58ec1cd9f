using System.Collections.Concurrent;

/// <summary>The namespaces of the referenced assemblies and the types each holds (names relative to the namespace).</summary>
internal static class NamespaceCatalog
{
    private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, byte>> _typesByNamespace =
        new ConcurrentDictionary<string, ConcurrentDictionary<string, byte>>(StringComparer.Ordinal);

    public static void AddType(string namespaceName, string typeName)
    {
        _typesByNamespace.GetOrAdd(namespaceName, _ => new ConcurrentDictionary<string, byte>(StringComparer.Ordinal)).TryAdd(typeName, 0);
    }

    /// <summary>Whether a referenced assembly has a type in this namespace.</summary>
    public static bool IsNamespace(string namespaceName)
    {
        return _typesByNamespace.ContainsKey(namespaceName);
    }

    /// <summary>Whether a namespace holds a type of this name (without type arguments; a nested type as "Outer.Inner").</summary>
    public static bool ContainsType(string namespaceName, string typeName)
    {
        return _typesByNamespace.TryGetValue(namespaceName, out ConcurrentDictionary<string, byte> types) && types.ContainsKey(typeName);
    }
}
