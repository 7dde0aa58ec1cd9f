/// <summary>
/// A type the registries know: its name, qualified name and number of type arguments, its base type and
/// interfaces, and the runtime type it was loaded from when it comes from an assembly.
/// </summary>
internal sealed class TypeEntry
{
    /// <summary>
    /// One entry per runtime type, so repeated lookups and nested types share the same entry. Reset
    /// empties it at the start of each conversion.
    /// </summary>
    private static readonly Dictionary<System.Type, TypeEntry> LoadedTypes = new Dictionary<System.Type, TypeEntry>();

    public TypeEntry(string name, string qualifiedName, int typeArgumentCount, TypeReference baseType, List<string> interfaces, System.Type runtimeType, string fullName = null)
    {
        Name = name ?? "";
        QualifiedName = string.IsNullOrEmpty(qualifiedName) ? Name : qualifiedName;
        FullName = fullName ?? QualifiedName;
        TypeArgumentCount = typeArgumentCount;
        BaseType = baseType;
        Interfaces = interfaces ?? new List<string>();
        RuntimeType = runtimeType;
    }

    public string Name { get; }
    public string QualifiedName { get; }
    public string FullName { get; }
    public int TypeArgumentCount { get; }
    public TypeReference BaseType { get; }

    /// <summary>The full names of the interfaces the type implements.</summary>
    public List<string> Interfaces { get; }

    /// <summary>The type it was loaded from, for a type of an assembly; null for a type of the code being converted.</summary>
    public System.Type RuntimeType { get; }

    /// <summary>The entry of a runtime type, made once per conversion.</summary>
    public static TypeEntry FromRuntimeType(System.Type type)
    {
        // A nested type reaches this lookup again through its declaring type, so the outer type is
        // built only once.
        if (LoadedTypes.TryGetValue(type, out TypeEntry entry))
            return entry;

        string name = type.Name;
        // Drops the generic arity suffix, so "Dictionary`2" becomes "Dictionary". The count is
        // kept separately in TypeArgumentCount.
        int tick = name.IndexOf('`');
        if (tick > -1)
            name = name.Substring(0, tick);
        // A nested type is qualified through its declaring type's entry, giving "Ns.Outer.Inner"
        // rather than "Ns.Inner".
        string qualifiedName = type.DeclaringType != null
            ? FromRuntimeType(type.DeclaringType).QualifiedName + "." + name
            : (type.Namespace != null ? type.Namespace + "." : "") + name;
        int typeArgumentCount = type.IsGenericType ? type.GetGenericArguments().Length : 0;

        TypeReference baseType = null;
        // A base type of object is left null, the same as having no base type.
        if (type.BaseType != null && type.BaseType != typeof(object))
        {
            string baseName = type.BaseType.Name;
            int baseTick = baseName.IndexOf('`');
            if (baseTick > -1)
                baseName = baseName.Substring(0, baseTick);
            string baseQualifiedName = (type.BaseType.Namespace != null ? type.BaseType.Namespace + "." : "") + baseName;
            baseType = new TypeReference(baseName, baseQualifiedName, baseQualifiedName, "");
        }

        var interfaces = new List<string>();
        foreach (System.Type implemented in type.GetInterfaces())
        {
            // Interface names get the namespace and lose the arity, so
            // "System.Collections.Generic.IList`1" becomes "System.Collections.Generic.IList".
            string interfaceName = implemented.Namespace != null ? implemented.Namespace + "." + implemented.Name : implemented.Name;
            int interfaceTick = interfaceName.IndexOf('`');
            interfaces.Add(interfaceTick > -1 ? interfaceName.Substring(0, interfaceTick) : interfaceName);
        }

        entry = new TypeEntry(name, qualifiedName, typeArgumentCount, baseType, interfaces, type);
        LoadedTypes[type] = entry;
        return entry;
    }

    /// <summary>Forgets the entries made from runtime types (at the start of a conversion).</summary>
    public static void Reset() => LoadedTypes.Clear();

    public override string ToString() => QualifiedName;
}
