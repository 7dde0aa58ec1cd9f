/// <summary>
/// A name that code can refer to without declaring it, and the full name of its type.
/// </summary>
internal sealed class ReferableSymbol
{
    public string Name { get; }
    public string TypeName { get; }

    public ReferableSymbol(string name, string typeName)
    {
        Name = name;
        TypeName = typeName;
    }
}
