/// <summary>
/// The declared name of a type as the conversion registers it: its name and type arguments, and its index in the
/// converter's list of type names once it is registered there (-1 before).
/// </summary>
internal sealed class TypeName
{
    public string Name { get; }
    public string TypeArguments { get; }
    public int TypeIndex { get; set; } = -1;

    public TypeName()
        : this("", "")
    {
    }

    public TypeName(string name, string typeArguments)
    {
        Name = name ?? "";
        TypeArguments = typeArguments ?? "";
    }

    public override string ToString() => Name + TypeArguments;
}
