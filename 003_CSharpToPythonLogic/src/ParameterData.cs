using System.Reflection;

/// <summary>A parameter of a reflected method: its type, its modifiers, and the types other overloads take in its place.</summary>
internal sealed class ParameterData
{
    public ReflectedTypeData TypeData { get; }
    public bool IsByRef { get; }
    public bool IsOptional { get; }
    public bool IsParams { get; }
    /// <summary>The full names of the types that overloads of the same method take at this position.</summary>
    public HashSet<string> AlternativeTypeNames { get; } = new HashSet<string>();

    public ParameterData(ParameterInfo parameter)
    {
        TypeData = new ReflectedTypeData(parameter.ParameterType);
        IsByRef = parameter.ParameterType.IsByRef;
        IsOptional = parameter.IsOptional;
        IsParams = ReflectionHelper.IsParamArray(parameter);
    }

    public string Namespace => TypeData.Namespace;

    public string TypeName => TypeData.TypeName;
}
