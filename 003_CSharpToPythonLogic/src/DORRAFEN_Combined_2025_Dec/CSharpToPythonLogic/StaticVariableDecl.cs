/// <summary>A static field of a class, with the name of the class that owns it in the converted code.</summary>
internal sealed class StaticVariableDecl
{
    public StaticVariableDecl(string name, string typeName, string ownerName)
    {
        Name = name ?? "";
        TypeName = typeName ?? "";
        OwnerName = ownerName ?? "";
    }

    public string Name { get; }
    public string TypeName { get; }
    public string OwnerName { get; private set; }

    public void SetOwnerName(string ownerName) => OwnerName = ownerName ?? "";

    public override string ToString() => (OwnerName.Length > 0 ? OwnerName + "." : "") + Name;
}
