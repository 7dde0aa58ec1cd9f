/// <summary>
/// A .NET type a type provider reads, with the members it records for it: its nested types, and the properties,
/// fields and functions whose types need no type argument to be known.
/// </summary>
internal sealed class TypeCandidate
{
	/// <summary>A member recorded on the type.</summary>
	internal sealed record Member(string Name, FeatureTypes Kind, string TypeName, AnnotationTypes Annotation, bool HasReturnType,
		int NumOfParameters, int NumOfNonOptionalParameters, bool HasGenericTypes);

	public readonly TypeKinds type;
	/// <summary>The full name without type parameters: "System.Collections.Generic.List".</summary>
	public readonly string name;
	/// <summary>The name converted code refers to the type by: "System.Collections.Generic.List&lt;T&gt;".</summary>
	public readonly string mappedName;
	/// <summary>The .NET name, with the generic arity of a generic type: "System.Collections.Generic.List`1", "System.String".</summary>
	public readonly string baseName;
	public readonly Type objectType;
	public readonly Type[] typeArguments;
	public readonly int numOfGenericTypeParameters;

	private readonly List<string> nestedTypes = new List<string>();
	private readonly List<Member> members = new List<Member>();
	private readonly HashSet<string> memberKeys = new HashSet<string>(StringComparer.Ordinal);

	public TypeCandidate(TypeKinds type, string name, string mappedName, string baseName, Type objectType, Type[] typeArguments)
	{
		this.type = type;
		this.name = name;
		this.mappedName = mappedName;
		this.baseName = baseName;
		this.objectType = objectType;
		this.typeArguments = typeArguments;
		numOfGenericTypeParameters = typeArguments.Length;
	}

	public void AddNestedType(string nestedTypeName)
	{
		lock (nestedTypes)
		{
			if (!nestedTypes.Contains(nestedTypeName))
			{
				nestedTypes.Add(nestedTypeName);
			}
		}
	}

	public void AddProperty(string propertyName, string typeName, AnnotationTypes annotation)
	{
		Add(new Member(propertyName, FeatureTypes.Properties, typeName, annotation, true, 0, 0, false));
	}

	public void AddField(string fieldName, string typeName, AnnotationTypes annotation)
	{
		Add(new Member(fieldName, FeatureTypes.Fields, typeName, annotation, true, 0, 0, false));
	}

	public void AddFunction(string functionName, bool hasReturnType, int numOfParameters, int numOfNonOptionalParameters, string returnTypeName,
		AnnotationTypes annotation, bool hasGenericTypes)
	{
		Add(new Member(functionName, FeatureTypes.Methods, returnTypeName, annotation, hasReturnType, numOfParameters, numOfNonOptionalParameters,
			hasGenericTypes));
	}

	private void Add(Member member)
	{
		lock (members)
		{
			if (memberKeys.Add(member.Kind + ":" + member.Name + ":" + member.NumOfParameters + ":" + member.NumOfNonOptionalParameters))
			{
				members.Add(member);
			}
		}
	}
}
