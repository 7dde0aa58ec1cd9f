/// <summary>A type declared in the project being converted, as the project type registry gives it.</summary>
internal sealed class ProjectType
{
    public ProjectType(string fullName, int typeArgumentCount, TypeKind kind, TypeReference baseType)
    {
        FullName = fullName ?? "";
        TypeArgumentCount = typeArgumentCount;
        Kind = kind;
        BaseType = baseType;
    }

    /// <summary>The name with namespace and enclosing types, without type arguments.</summary>
    public string FullName { get; }

    public int TypeArgumentCount { get; }

    public TypeKind Kind { get; }

    /// <summary>The base class; null when the type has none.</summary>
    public TypeReference BaseType { get; }

    public override string ToString() => FullName;
}
