/// <summary>A type of a referenced assembly: its names, kind, generic parameters, interfaces, base type and constructors.</summary>
internal sealed class ReferencedType
{
    public Type Type { get; }
    public string FullName { get; }
    public string Name { get; }
    /// <summary>The generic parameters of a generic type; null for a non-generic type.</summary>
    public Type[] GenericArguments { get; }
    public TypeCategory Category { get; }
    public SpecialType SpecialType { get; }
    /// <summary>
    /// AddInterface adds to this set; whether a repeated name and count is kept once depends on
    /// InterfaceReference's equality.
    /// </summary>
    public HashSet<InterfaceReference> Interfaces { get; } = new HashSet<InterfaceReference>();
    public List<ConstructorEntry> Constructors { get; } = new List<ConstructorEntry>();
    /// <summary>
    /// Null until SetBaseType is called.
    /// </summary>
    public ReferencedType BaseType { get; private set; }

    public ReferencedType(Type type, string fullName, string name, Type[] genericArguments, TypeCategory category, SpecialType specialType)
    {
        Type = type;
        FullName = fullName;
        Name = name;
        GenericArguments = genericArguments;
        Category = category;
        SpecialType = specialType;
    }

    /// <summary>
    /// For example, two generic arguments give 2, and a null array gives 0.
    /// </summary>
    public int GenericParameterCount => GenericArguments == null ? 0 : GenericArguments.Length;

    public List<string> GenericParameterNames
    {
        get
        {
            // A new list is built on each read, so a caller's changes to it do not reach the type.
            var names = new List<string>(GenericParameterCount);
            if (GenericArguments != null)
            {
                foreach (Type argument in GenericArguments)
                {
                    names.Add(argument.Name);
                }
            }
            return names;
        }
    }

    public void AddInterface(string fullName, int genericCount)
    {
        Interfaces.Add(new InterfaceReference(fullName, genericCount));
    }

    public void SetBaseType(Type type, string fullName, string name, Type[] genericArguments)
    {
        // An empty argument array becomes null, so the base reads as non-generic with a count of
        // 0. The base is always recorded as a class with no special type, and its own interfaces,
        // constructors and base are left empty.
        BaseType = new ReferencedType(type, fullName, name, genericArguments != null && genericArguments.Length > 0 ? genericArguments : null,
            TypeCategory.ClassType, SpecialType.NothinSpecial);
    }
}
