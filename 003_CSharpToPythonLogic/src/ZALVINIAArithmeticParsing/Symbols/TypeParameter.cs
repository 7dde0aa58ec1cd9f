/// <summary>A type parameter of a generic type or method: its name and position.</summary>
internal sealed class TypeParameter
{
    public TypeParameter(string name, int position)
    {
        Name = name ?? "";
        Position = position;
    }

    public string Name { get; }
    public int Position { get; }

    public override string ToString() => Name;
}
