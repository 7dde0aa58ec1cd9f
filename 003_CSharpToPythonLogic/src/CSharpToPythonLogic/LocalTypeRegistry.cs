using System.Collections.Generic;

/// <summary>
/// The base type chains that the type-scope converter follows: types declared by the code being converted (with
/// the base types the analysis passes recorded) and types of the referenced assemblies.
/// </summary>
internal sealed class LocalTypeRegistry
{
    private readonly Dictionary<string, TypeEntry> _externalTypes = new Dictionary<string, TypeEntry>();

    public static LocalTypeRegistry Instance { get; } = new LocalTypeRegistry();

    private LocalTypeRegistry()
    {
    }

    /// <summary>A type that the code being converted declares, with its base type; null if there is none.</summary>
    public TypeEntry FindLocalType(string typeName, int typeParameterCount)
    {
        RegisteredType registered = TypeRegistry.Instance.FindType(typeName, typeParameterCount);
        if (registered == null)
            return null;
        TypeEntry entry = registered;
        if (entry.BaseType == null && InheritanceGraph.Instance.TryGetBaseType(registered.QualifiedName, out string baseName, out int baseArity))
        {
            RegisteredType baseType = TypeRegistry.Instance.FindType(baseName, baseArity);
            string baseQualifiedName = baseType != null ? baseType.QualifiedName : baseName;
            string baseTypeArguments = baseArity > 0 ? "<" + new string(',', baseArity - 1) + ">" : "";
            entry = new TypeEntry(entry.Name, entry.QualifiedName, entry.TypeArgumentCount,
                new TypeReference(baseQualifiedName.Substring(baseQualifiedName.LastIndexOf('.') + 1), baseQualifiedName, baseQualifiedName, baseTypeArguments), entry.Interfaces, null);
        }
        return entry;
    }

    /// <summary>A type of a referenced assembly; null if no loaded assembly has it.</summary>
    public TypeEntry FindExternalType(string typeName, int typeParameterCount)
    {
        string key = typeName + "`" + typeParameterCount;
        if (_externalTypes.TryGetValue(key, out TypeEntry entry))
            return entry;
        ReferencedType referenced = LibraryTypes.Instance.FindReferencedType(typeName, typeParameterCount);
        entry = referenced?.Type != null ? TypeEntry.FromRuntimeType(referenced.Type) : null;
        _externalTypes.Add(key, entry);
        return entry;
    }

    /// <summary>Starts a conversion run: the assemblies may have changed since the last one.</summary>
    public void BeginConversion()
    {
        _externalTypes.Clear();
    }

    public void EndConversion()
    {
        _externalTypes.Clear();
    }

    public void Clear()
    {
        _externalTypes.Clear();
    }
}
