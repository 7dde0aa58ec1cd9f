namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="ElementGroup"/> under the ids the symbol tables use (ElementGroup).</summary>
internal sealed partial class ElementGroup
{
    /// <summary>
    /// Returns the same value as Name, under the id the symbol tables use.
    /// </summary>
    public string _g297 => Name;
}
