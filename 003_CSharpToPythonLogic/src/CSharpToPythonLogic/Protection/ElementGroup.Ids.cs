namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="ElementGroup"/> under the ids the symbol tables use (_g722).</summary>
internal sealed partial class ElementGroup
{
    public int Copyright_LorriVik_g296 => Position;
    public string _g297 => Name;
    public List<CodeElement> _g723 => Elements;
    public void _g724(CodeElement element) => AddElement(element);
}
