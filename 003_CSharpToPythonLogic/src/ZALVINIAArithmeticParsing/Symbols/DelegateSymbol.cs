/// <summary>
/// A delegate type: its full name, type parameters, parameter and argument lists, its Python signature and its
/// parameters.
/// </summary>
internal sealed class DelegateSymbol
{
    public string FullName { get; }
    public int TypeParameterCount { get; }
    public bool HasReturnValue { get; }

    /// <summary>The type parameter list ("&lt;T, U&gt;") without variance modifiers, or "".</summary>
    public string TypeParameters { get; }

    /// <summary>The parameter list with its parentheses ("(int a, string b)").</summary>
    public string ParameterList { get; }

    /// <summary>The argument list that passes the parameters on, with its parentheses ("(a, b)").</summary>
    public string ArgumentList { get; }

    /// <summary>The delegate's signature as converted to Python (named "invoke").</summary>
    public string ConvertedSignature { get; }

    public int ParameterCount { get; }
    public int RequiredParameterCount { get; }
    public IReadOnlyList<Parameter> Parameters { get; }

    public DelegateSymbol(string fullName, int typeParameterCount, bool hasReturnValue, string typeParameters, string parameterList, string argumentList,
        string convertedSignature, int parameterCount, int requiredParameterCount, IReadOnlyList<Parameter> parameters)
    {
        FullName = fullName;
        TypeParameterCount = typeParameterCount;
        HasReturnValue = hasReturnValue;
        TypeParameters = typeParameters ?? "";
        ParameterList = parameterList ?? "()";
        ArgumentList = argumentList ?? "()";
        ConvertedSignature = convertedSignature ?? "";
        ParameterCount = parameterCount;
        RequiredParameterCount = requiredParameterCount;
        Parameters = parameters ?? Array.Empty<Parameter>();
    }

    public bool IsFunction => HasReturnValue;

    public string _g2409 => ParameterList;

    public string _g2410 => ArgumentList;
}
