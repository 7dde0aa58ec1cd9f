/// <summary>A base class or interface of a declared type, with where it is declared.</summary>
internal sealed class InheritedType
{
    /// <summary>
    /// A null name or source file becomes "", and a null or empty full name falls back to the name,
    /// so none of the properties is ever null.
    /// </summary>
    public InheritedType(string name, string fullName, int nestingLevel, string sourceFile)
    {
        Name = name ?? "";
        FullName = string.IsNullOrEmpty(fullName) ? Name : fullName;
        NestingLevel = nestingLevel;
        SourceFile = sourceFile ?? "";
    }

    public string Name { get; }
    public string FullName { get; }
    public int NestingLevel { get; }
    public string SourceFile { get; }

    /// <summary>
    /// Name and SourceFile are ignored here, so the same base type recorded from two files counts
    /// as one; GetHashCode combines the same two values to stay consistent with this.
    /// </summary>
    public override bool Equals(object obj)
        => obj is InheritedType other && other.FullName == FullName && other.NestingLevel == NestingLevel;

    public override int GetHashCode()
        => HashCode.Combine(FullName, NestingLevel);

    public override string ToString() => FullName;
}
