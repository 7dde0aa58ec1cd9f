/// <summary>Where a method or constructor header stands in a file (first and last line) and what it declares.</summary>
internal sealed class DeclarationHeader
{
    public DeclarationHeader(string name, string returnType, int startLine, int endLine)
    {
        _name = name ?? "";
        ReturnType = returnType ?? "";
        StartLine = startLine;
        EndLine = endLine;
    }

    public string _name { get; }

    /// <summary>The return type as written; "" for a constructor.</summary>
    public string ReturnType { get; }

    public int StartLine { get; }
    public int EndLine { get; }
}
