/// <summary>A parameter of a .NET method, constructor or delegate as a type provider keeps it.</summary>
internal sealed class MethodParameter
{
	public string Name { get; }
	/// <summary>The namespace qualifier of the parameter's type, with its trailing dot.</summary>
	public string TypeQualifier { get; }
	/// <summary>The type arguments and array suffix of the parameter's type.</summary>
	public string TypeArguments { get; }
	public string TypeName { get; }
	/// <summary>The default value as C# text; empty for a required parameter.</summary>
	public string DefaultValue { get; }
	public bool IsRef { get; }
	public bool IsOut { get; }
	public GenericArguments GenericArguments { get; }
	public bool IsParams { get; }

	public MethodParameter(string name, string typeQualifier, string typeArguments, string typeName, string defaultValue,
		bool isRef, bool isOut, GenericArguments genericArguments, bool isParams)
	{
		Name = name ?? "";
		TypeQualifier = typeQualifier;
		TypeArguments = typeArguments;
		TypeName = typeName;
		DefaultValue = defaultValue;
		IsRef = isRef;
		IsOut = isOut;
		GenericArguments = genericArguments;
		IsParams = isParams;
	}

	/// <summary>The parameter's type as C# writes it.</summary>
	public string TypeText => TypeQualifier + TypeName + TypeArguments;
}
