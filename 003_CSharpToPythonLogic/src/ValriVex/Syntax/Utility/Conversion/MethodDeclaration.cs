/// <summary>
/// A method declaration in a file, as parsed by one of the passes; the copies parsed by other passes are compared
/// with it to find parameters whose types or modifiers differ.
/// </summary>
internal class MethodDeclaration
{
    public MethodDeclaration(DeclarationHeader header, List<Parameter> parameters)
    {
        Header = header;
        Parameters = parameters;
    }

    public DeclarationHeader Header { get; }
    public List<Parameter> Parameters { get; }

    /// <summary>Set when a copy of the declaration has a parameter of another type or with another modifier.</summary>
    public bool ParametersChanged { get; private set; }

    /// <summary>Set when a copy of the declaration also has another return type.</summary>
    public bool SignatureChanged { get; private set; }

    public void MarkParametersChanged() => ParametersChanged = true;

    public void MarkSignatureChanged()
    {
        SignatureChanged = true;
        ParametersChanged = true;
    }
}
