/// <summary>One declarator of a local variable declaration: the variable's name (as written and without '@') and its type.</summary>
internal sealed class Declarator
{
    public Declarator(string identifier, string typeName, string arraySuffix)
    {
        Identifier = identifier ?? "";
        _name = Identifier.TrimStart('@');
        TypeName = typeName ?? "";
        ArraySuffix = arraySuffix ?? "";
    }

    /// <summary>The variable's name as written (a verbatim identifier keeps its '@').</summary>
    public string Identifier { get; }
    public string _name { get; }
    public string TypeName { get; }
    public string ArraySuffix { get; }

    public override string ToString() => TypeName + ArraySuffix + " " + Identifier;
}
