/// <summary>A named code element (a function's variable) of an element group, with its position in the code.</summary>
internal sealed class CodeElement
{
    public CodeElement(string name, int position)
    {
        Name = name ?? "";
        Position = position;
    }

    public string Name { get; }
    public int Position { get; }

    public override string ToString() => Name;
}
