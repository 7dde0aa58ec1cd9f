/// <summary>A constructor of a referenced type: its parameters and how many of them a call must pass.</summary>
internal sealed class ConstructorEntry
{
    public IReadOnlyList<ParameterDescriptor> Parameters { get; }
    public int RequiredParameterCount { get; }
    public bool HasParamsArray { get; }
    public bool IsProtected { get; }

    public ConstructorEntry(IReadOnlyList<ParameterDescriptor> parameters, int requiredParameterCount, bool hasParamsArray, bool isProtected)
    {
        Parameters = parameters ?? new List<ParameterDescriptor>();
        RequiredParameterCount = requiredParameterCount;
        HasParamsArray = hasParamsArray;
        IsProtected = isProtected;
    }
}
