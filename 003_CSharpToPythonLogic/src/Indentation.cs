/// <summary>
/// Mirrors LineScanner.IndentUnit, so every generated Python line indents by the same unit.
/// </summary>
internal static class Indentation
{
    /// <summary>One level of indentation in generated Python.</summary>
    public const string Unit = LineScanner.IndentUnit;
}
