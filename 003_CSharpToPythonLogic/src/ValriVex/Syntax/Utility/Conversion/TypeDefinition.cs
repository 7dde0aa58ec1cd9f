/// <summary>
/// A type definition as the converters track it while converting the type: its name, type parameters and their
/// constraints, where its base list is, and its base type and interfaces.
/// </summary>
internal class TypeDefinition
{
    public TypeDefinition(string name, IReadOnlyList<string> typeParameters, CodeLocation baseListLocation, IReadOnlyDictionary<string, List<string>> typeParameterConstraints)
    {
        Name = name ?? "";
        FullName = Name;
        TypeParameters = typeParameters;
        BaseListLocation = baseListLocation;
        TypeParameterConstraints = typeParameterConstraints;
    }

    public string Name { get; }

    /// <summary>The full name (namespace and outer types included); the name until it is known.</summary>
    public string FullName { get; set; }

    public IReadOnlyList<string> TypeParameters { get; }
    public CodeLocation BaseListLocation { get; }
    public IReadOnlyDictionary<string, List<string>> TypeParameterConstraints { get; }

    /// <summary>The names of the base class and interfaces, with the types they inherit from in turn.</summary>
    public List<string> BaseTypeNames { get; private set; } = new List<string>();

    public TypeDefinition BaseType { get; set; }

    public List<InterfaceDefinition> Interfaces { get; private set; } = new List<InterfaceDefinition>();

    /// <summary>A copy that has its own lists.</summary>
    public TypeDefinition Clone
    {
        get
        {
            var copy = (TypeDefinition)MemberwiseClone();
            copy.BaseTypeNames = new List<string>(BaseTypeNames);
            copy.Interfaces = new List<InterfaceDefinition>(Interfaces);
            return copy;
        }
    }

    public override string ToString() => FullName;
}
