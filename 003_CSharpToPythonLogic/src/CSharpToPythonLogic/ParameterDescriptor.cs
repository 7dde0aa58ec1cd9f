/// <summary>A parameter of a method read by reflection, with its type split into name, type arguments and array suffix.</summary>
internal sealed class ParameterDescriptor
{
    public string Name { get; }
    public string TypeName { get; }
    public string ArraySuffix { get; }
    public string GenericArguments { get; }
    /// <summary>The default value as C# text; empty when the parameter is required.</summary>
    public string DefaultValue { get; }
    public bool IsRef { get; }
    public bool IsOut { get; }
    public GenericParameterMatch Match { get; }
    public bool IsParams { get; }

    public ParameterDescriptor(string name, string typeName, string arraySuffix, string genericArguments, string defaultValue,
        bool isRef, bool isOut, GenericParameterMatch match, bool isParams)
    {
        Name = name ?? "";
        TypeName = typeName;
        ArraySuffix = arraySuffix;
        GenericArguments = genericArguments;
        DefaultValue = defaultValue;
        IsRef = isRef;
        IsOut = isOut;
        Match = match;
        IsParams = isParams;
    }
}
