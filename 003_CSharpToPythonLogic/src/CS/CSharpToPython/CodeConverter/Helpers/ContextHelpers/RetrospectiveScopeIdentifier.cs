/// <summary>A method overload that a scope declares: its name, the kind of node it was found for and its parameter count.</summary>
internal sealed class RetrospectiveScopeIdentifier
{
    public RetrospectiveScopeIdentifier(string name, string nodeKind, int parameterCount)
    {
        Name = name ?? "";
        NodeKind = nodeKind ?? "";
        ParameterCount = parameterCount;
    }

    public string Name { get; }

    public string NodeKind { get; }

    public int ParameterCount { get; }

    public override string ToString() => Name + "/" + ParameterCount;
}
