using System.Collections.Generic;

/// <summary>The runtime types of the loaded assemblies that the script helpers reflect on, loaded once per name.</summary>
internal sealed class TypeCache
{
    private readonly Dictionary<string, TypeEntry> _entries = new Dictionary<string, TypeEntry>();

    public static TypeCache Instance { get; } = new TypeCache();

    private TypeCache()
    {
    }

    /// <summary>The entry loaded earlier for the type (name and namespace), or null.</summary>
    public TypeEntry FindType(string name, string typeNamespace) => _entries.TryGetValue(Key(name, typeNamespace), out TypeEntry entry) ? entry : null;

    /// <summary>Loads the type from the loaded assemblies; null when none has it.</summary>
    public TypeEntry LoadType(string name, string typeNamespace)
    {
        string key = Key(name, typeNamespace);
        if (_entries.TryGetValue(key, out TypeEntry entry))
            return entry;
        string plain = ExpressionHelpers.RemoveTypeArguments(name ?? "");
        ReferencedType referenced = LibraryTypes.Instance.FindReferencedType(key.Substring(0, key.Length - (name ?? "").Length) + plain, TypeReference.CountTypeArguments((name ?? "").Substring(plain.Length)));
        if (referenced?.Type == null)
            return null;
        entry = TypeEntry.FromRuntimeType(referenced.Type);
        _entries.Add(key, entry);
        return entry;
    }

    private static string Key(string name, string typeNamespace) => string.IsNullOrEmpty(typeNamespace) ? name ?? "" : typeNamespace + "." + name;
}
