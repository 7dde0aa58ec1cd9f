/*
 * Immutable pair of a name and an integer position, both fixed at construction.
 */
namespace CSharpToPythonLogic;

internal sealed class NamedPosition(string name, int position)
{
    public string Name { get; } = name;
    public int Position { get; } = position;
}
