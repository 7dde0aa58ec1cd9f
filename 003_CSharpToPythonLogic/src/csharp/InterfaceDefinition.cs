/// <summary>An interface that a type implements: its full name and its number of type arguments.</summary>
internal sealed class InterfaceDefinition
{
    public string FullName { get; }
    public int TypeArgumentCount { get; }

    public InterfaceDefinition(string fullName, int typeArgumentCount)
    {
        FullName = fullName;
        TypeArgumentCount = typeArgumentCount;
    }

    public override bool Equals(object obj)
        => obj is InterfaceDefinition other && other.FullName == FullName && other.TypeArgumentCount == TypeArgumentCount;

    public override int GetHashCode()
        => HashCode.Combine(FullName, TypeArgumentCount);

    public override string ToString()
        => TypeArgumentCount > 0 ? FullName + "`" + TypeArgumentCount : FullName;
}
