/// <summary>A using alias directive: "using Name = Target;".</summary>
internal sealed class AliasDeclaration
{
    public AliasDeclaration(string name, string target)
    {
        Name = name ?? "";
        Target = target ?? "";
    }

    public string Name { get; }
    public string Target { get; }

    public override string ToString() => Name + " = " + Target;
}
