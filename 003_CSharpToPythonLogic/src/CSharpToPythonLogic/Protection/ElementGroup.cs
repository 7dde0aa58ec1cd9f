/*
 * Holds a name and an integer position together with a list of CodeElement items, which AddElement
 * appends in call order.
 */
namespace CSharpToPythonLogic;

internal sealed partial class ElementGroup(string name, int position) : ConversionEntry
{
    public int Position { get; } = position;
    public string Name { get; } = name;
    public List<CodeElement> Elements { get; } = [];

    public void AddElement(CodeElement element)
        => Elements.Add(element);
}
