/// <summary>
/// The kind of a symbol recorded for a scope; a lookup returns null when the symbol isn't found.
/// </summary>
internal sealed class SymbolKind
{
    public static SymbolKind Type { get; } = new SymbolKind("Type");
    public static SymbolKind BaseType { get; } = new SymbolKind("BaseType");

    public string Name { get; }

    private SymbolKind(string name)
    {
        Name = name;
    }

    public override string ToString() => Name;
}
