/// <summary>The parser the conversion uses; Roslyn needs System.Runtime besides the core library.</summary>
public enum ParserKind
{
    Native,
    /// <summary>
    /// Roslyn also puts System.Runtime among the reflected core assemblies.
    /// </summary>
    Roslyn
}
