/// <summary>A delegate type of a referenced assembly.</summary>
internal sealed class DelegateEntry
{
    public string FullName { get; }
    public int GenericParameterCount { get; }

    public DelegateEntry(string fullName, int genericParameterCount)
    {
        FullName = fullName;
        GenericParameterCount = genericParameterCount;
    }
}
