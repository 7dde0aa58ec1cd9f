/// <summary>
/// The interfaces that reflected members implement explicitly, each kept once as "Namespace.Interface, Assembly"
/// and referred to by its index.
/// </summary>
internal sealed class InterfaceMappings
{
    private readonly List<string> _interfaces = new List<string>();
    private readonly Dictionary<string, int> _indexes = new Dictionary<string, int>(StringComparer.Ordinal);

    public static InterfaceMappings Instance { get; } = new InterfaceMappings();

    private InterfaceMappings()
    {
    }

    /// <summary>The index of an interface text, added when it is new.</summary>
    public int GetIndex(string interfaceText)
    {
        lock (_interfaces)
        {
            if (!_indexes.TryGetValue(interfaceText, out int index))
            {
                index = _interfaces.Count;
                _interfaces.Add(interfaceText);
                _indexes.Add(interfaceText, index);
            }
            return index;
        }
    }

    /// <summary>The interface text at an index; empty when there is none.</summary>
    public string GetInterfaceText(int index)
    {
        lock (_interfaces)
        {
            return index > -1 && index < _interfaces.Count ? _interfaces[index] : "";
        }
    }
}
