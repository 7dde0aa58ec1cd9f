/// <summary>A .NET delegate type as a type provider keeps it: its Invoke signature in C# text and its parameters.</summary>
internal sealed class DelegateDefinition
{
	public string Name { get; }
	public int NumOfGenericTypeParameters { get; }
	public bool HasReturnType { get; }
	/// <summary>The delegate's type parameter list, e.g. "&lt;T1, T2&gt;"; empty when it has none.</summary>
	public string FunctionTypeParameters { get; }
	/// <summary>The parenthesized parameter list with types, e.g. "(System.Object sender, System.EventArgs e)".</summary>
	public string ParameterTypes { get; }
	/// <summary>The parenthesized argument list, e.g. "(sender, e)".</summary>
	public string Arguments { get; }
	/// <summary>The Invoke declaration, e.g. "void invoke(System.Object sender, System.EventArgs e)".</summary>
	public string InvokeDeclaration { get; }
	public int NumOfParameters { get; }
	public int NumOfNonOptionalParameters { get; }
	public IReadOnlyList<MethodParameter> Parameters { get; }

	public DelegateDefinition(string name, int numOfGenericTypeParameters, bool hasReturnType, string functionTypeParameters,
		string parameterTypes, string arguments, string invokeDeclaration, int numOfParameters, int numOfNonOptionalParameters,
		List<MethodParameter> parameters)
	{
		Name = name;
		NumOfGenericTypeParameters = numOfGenericTypeParameters;
		HasReturnType = hasReturnType;
		FunctionTypeParameters = functionTypeParameters;
		ParameterTypes = parameterTypes;
		Arguments = arguments;
		InvokeDeclaration = invokeDeclaration;
		NumOfParameters = numOfParameters;
		NumOfNonOptionalParameters = numOfNonOptionalParameters;
		Parameters = parameters;
	}
}
