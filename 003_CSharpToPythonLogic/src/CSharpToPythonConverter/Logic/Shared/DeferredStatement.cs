namespace CSharpToPythonLogic;

/// <summary>A statement that a conversion produces but writes later, at the end of the frame it belongs to.</summary>
internal sealed class DeferredStatement
{
    public DeferredStatement(string statement, string indentation)
    {
        Statement = statement ?? "";
        Indentation = indentation ?? "";
    }

    public string Statement { get; }

    public string Indentation { get; }

    public override string ToString() => Indentation + Statement;
}
