/*
 * Matches one member of a .NET type against C# text and rewrites each use for Python. A provider
 * builds one FeatureCandidate per member, links overloads with AddOverloads, then calls a
 * TryOutput method for each use. That method checks the member's kind and, where given, staticness
 * and argument count. It may edit the text passed by ref, and on success adds derivedName once to
 * the dependency list. A Python stub is written at most once per candidate, and its overload links
 * decide whether the stub's parameters become *args.
 */
using System.Text;

/// <summary>
/// A method, constructor, property or field of a .NET type, as a type provider matches it against the members that
/// C# code uses. On a match it writes the use as Python calls it (no "new", no explicit type arguments), adds the
/// type to the dependencies, and with complete output (the provider's for constructors, the call's otherwise) writes
/// the member's Python declaration once.
/// </summary>
internal sealed class FeatureCandidate
{
	/// <summary>The argument counts a member accepts.</summary>
	internal sealed class ParameterSet
	{
		/// <summary>How many argument counts the member accepts; 0 for a member without parameters.</summary>
		public readonly int numOfCandidates;
		private readonly int minimum;
		private readonly int maximum;

		public ParameterSet(IReadOnlyList<MethodParameter> parameters, int numOfNonOptionalParameters)
		{
			// A null list counts as no parameters. Example: (int a, int b = 0) gives minimum 1,
			// maximum 2 and numOfCandidates 2. A trailing params array lifts the maximum to
			// int.MaxValue, so any count from the minimum up is accepted.
			int count = parameters == null ? 0 : parameters.Count;
			minimum = numOfNonOptionalParameters;
			maximum = count > 0 && parameters[count - 1].IsParams ? int.MaxValue : count;
			numOfCandidates = count == 0 ? 0 : count - numOfNonOptionalParameters + 1;
		}

		public bool Accepts(int argumentCount) => argumentCount >= minimum && argumentCount <= maximum;

		/// <summary>
		/// Two closed ranges overlap unless one lies wholly above the other: 1..2 and 2..3 overlap,
		/// 0..0 and 1..1 do not.
		/// </summary>
		public bool Overlaps(ParameterSet other) => minimum <= other.maximum && other.minimum <= maximum;
	}

	public readonly string name;
	public readonly bool isResolvedType;
	public readonly ParameterSet parameterSet;

	private readonly FeatureTypes kind;
	private readonly bool isStatic;
	private readonly string baseName;
	private readonly string derivedName;
	private readonly bool hasSet;
	private readonly bool generateCompleteOutput;
	private readonly string returnTypeText;
	private readonly IReadOnlyList<MethodParameter> parameters;
	/// <summary>
	/// Filled from both sides by AddOverloads and read only by WriteDeclaration to detect calls
	/// that more than one overload would accept.
	/// </summary>
	private readonly List<FeatureCandidate> overloads = new List<FeatureCandidate>();
	/// <summary>
	/// Set by the first WriteDeclaration, so later matched uses of the same member add no second
	/// stub.
	/// </summary>
	private bool declarationWritten;

	public FeatureCandidate(FeatureTypes kind, string name, string returnTypeQualifier, bool isFamily, bool isStatic, string baseName,
		string derivedName, int numOfTypeParameters, bool hasGet, bool hasSet, string returnTypeName, string returnTypeArguments,
		List<MethodParameter> parameters, int numOfNonOptionalParameters, GenericArguments genericArguments, bool hasReturnType,
		bool generateCompleteOutput, bool isAbstract, bool hasMethodGenericTypes)
	{
		this.kind = kind;
		this.name = name;
		this.isStatic = isStatic;
		this.baseName = baseName;
		this.derivedName = derivedName;
		this.hasSet = hasSet;
		this.generateCompleteOutput = generateCompleteOutput;
		// The return type is kept as one text, e.g. "System.Collections.Generic." + "List" +
		// "<System.Int32>".
		returnTypeText = returnTypeQualifier + returnTypeName + returnTypeArguments;
		this.parameters = parameters;
		parameterSet = new ParameterSet(parameters, numOfNonOptionalParameters);
		// "System.Int32" counts as resolved, but "T" or "List<T>" does not, because a part has no
		// dot. A member with its own generic parameters is never resolved.
		isResolvedType = !hasMethodGenericTypes && IsResolved(returnTypeText);
	}

	/// <summary>
	/// A constructor is recognised only as a method whose name equals baseName.
	/// </summary>
	private bool IsConstructor => kind == FeatureTypes.Methods && name == baseName;

	/// <summary>Records the overloads of the same name whose argument counts overlap with this one's.</summary>
	public void AddOverloads(List<FeatureCandidate> candidates)
	{
		foreach (FeatureCandidate candidate in candidates)
		{
			// A match needs the same name, the same staticness and overlapping argument ranges,
			// and the link is stored on both candidates.
			if (candidate.name == name && candidate.isStatic == isStatic && candidate.parameterSet.Overlaps(parameterSet))
			{
				overloads.Add(candidate);
				candidate.overloads.Add(this);
			}
		}
	}

	/// <summary>The constructor call "new Type&lt;...&gt;(...)" at startIndex with numOfParams arguments becomes "type(...)".</summary>
	public bool TryOutputConstructor(ref string csc, int startIndex, string type, StringBuilder outputStr, List<string> typesToAddDependenciesFor,
		ref int indentBy, InvocationFormat invocationFormat, int numOfParams)
	{
		// Members with ref or out parameters, argument counts outside the range, or a start
		// outside the text are left unconverted.
		if (!IsConstructor || startIndex < 0 || startIndex >= csc.Length || !parameterSet.Accepts(numOfParams) || HasRefOrOutParameter())
		{
			return false;
		}
		int typeStart = SkipSpaces(csc, startIndex);
		// "new" is skipped only when whitespace follows it, so a type name that starts with "new"
		// is not cut.
		if (string.CompareOrdinal(csc, typeStart, "new", 0, 3) == 0 && typeStart + 3 < csc.Length && char.IsWhiteSpace(csc[typeStart + 3]))
		{
			typeStart = SkipSpaces(csc, typeStart + 3);
		}
		int typeEnd = typeStart;
		// The type name runs over letters, digits, '_' and '.', and stops at '<', whitespace or
		// '('.
		while (typeEnd < csc.Length && (char.IsLetterOrDigit(csc[typeEnd]) || csc[typeEnd] == '_' || csc[typeEnd] == '.'))
		{
			typeEnd++;
		}
		if (typeEnd == typeStart)
		{
			return false;
		}
		// Spaces, an optional type argument list and more spaces may come between the name and
		// '('. Anything else rejects the match.
		int openIndex = SkipSpaces(csc, SkipTypeArguments(csc, SkipSpaces(csc, typeEnd)));
		if (openIndex >= csc.Length || csc[openIndex] != '(')
		{
			return false;
		}
		// Example: "x = new List<int>(5)" with startIndex 4 and type "list" becomes "x = list(5)".
		// Everything from startIndex to the '(' is replaced.
		csc = csc.Substring(0, startIndex) + type + csc.Substring(openIndex);
		AddDependency(typesToAddDependenciesFor);
		if (generateCompleteOutput)
		{
			WriteDeclaration(outputStr, indentBy, invocationFormat, numOfParams);
		}
		return true;
	}

	/// <summary>The call "objectName.name&lt;...&gt;(...)" with numOfArguments arguments loses its type arguments.</summary>
	public bool TryOutputMethod(ref string csc, int numOfArguments, string objectName, bool isStatic, StringBuilder outputStr,
		List<string> typesToAddDependenciesFor, ref int indentBy, bool generateCompleteOutput, InvocationFormat invocationFormat)
	{
		if (kind != FeatureTypes.Methods || IsConstructor || this.isStatic != isStatic || !parameterSet.Accepts(numOfArguments) || HasRefOrOutParameter())
		{
			return false;
		}
		// The search starts at index 0, so the first matching call in the text is the one
		// rewritten.
		int position = 0;
		if (!TryWriteCall(ref csc, objectName, ref position))
		{
			return false;
		}
		AddDependency(typesToAddDependenciesFor);
		if (generateCompleteOutput)
		{
			WriteDeclaration(outputStr, indentBy, invocationFormat, numOfArguments);
		}
		return true;
	}

	/// <summary>The property access "objectName.name" at or after position; position moves past it.</summary>
	public bool TryOutputProperty(ref string csc, bool isStatic, bool generateCompleteOutput, string objectName, StringBuilder outputStr,
		List<string> typesToAddDependenciesFor, ref int indentBy, ref int position, InvocationFormat invocationFormat)
	{
		if (kind != FeatureTypes.Properties || this.isStatic != isStatic || !TryFindValueAccess(csc, objectName, ref position))
		{
			return false;
		}
		AddDependency(typesToAddDependenciesFor);
		if (generateCompleteOutput)
		{
			WriteDeclaration(outputStr, indentBy, invocationFormat, 0);
		}
		return true;
	}

	/// <summary>The call "objectName.name&lt;...&gt;(...)" of a method that returns a value, at or after position; position moves past its name.</summary>
	public bool TryOutputFunction(ref string csc, bool isStatic, bool generateCompleteOutput, string objectName,
		List<string> typesToAddDependenciesFor, ref int indentBy, ref int position, InvocationFormat invocationFormat)
	{
		if (kind != FeatureTypes.Methods || IsConstructor || this.isStatic != isStatic || HasRefOrOutParameter() ||
			!TryWriteCall(ref csc, objectName, ref position))
		{
			return false;
		}
		AddDependency(typesToAddDependenciesFor);
		return true;
	}

	/// <summary>The field access "objectName.name" at or after position; position moves past it.</summary>
	public bool TryOutputField(ref string csc, bool isStatic, bool generateCompleteOutput, string objectName,
		List<string> typesToAddDependenciesFor, ref int indentBy, ref int position, InvocationFormat invocationFormat)
	{
		if (kind != FeatureTypes.Fields || this.isStatic != isStatic || !TryFindValueAccess(csc, objectName, ref position))
		{
			return false;
		}
		AddDependency(typesToAddDependenciesFor);
		return true;
	}

	private bool TryWriteCall(ref string csc, string objectName, ref int position)
	{
		string access = objectName.Length > 0 ? objectName + "." + name : name;
		// The name is searched as "objectName.name", or as the bare name when objectName is empty.
		int index = StringHelper.IndexOfWord(csc, access, position, true);
		if (index == -1)
		{
			return false;
		}
		int nameEnd = index + access.Length;
		int argumentsStart = SkipSpaces(csc, nameEnd);
		int afterTypeArguments = SkipSpaces(csc, SkipTypeArguments(csc, argumentsStart));
		if (afterTypeArguments >= csc.Length || csc[afterTypeArguments] != '(')
		{
			return false;
		}
		// Type arguments are cut only when present: "obj.Get<int> (x)" becomes "obj.Get(x)".
		// Without them the text, spaces included, stays as it was.
		if (afterTypeArguments != argumentsStart)
		{
			csc = csc.Substring(0, nameEnd) + csc.Substring(afterTypeArguments);
		}
		// The position moves to the end of the name, so a following search starts past this use.
		position = nameEnd;
		return true;
	}

	private bool TryFindValueAccess(string csc, string objectName, ref int position)
	{
		string access = objectName.Length > 0 ? objectName + "." + name : name;
		int index = StringHelper.IndexOfWord(csc, access, position, true);
		if (index == -1)
		{
			return false;
		}
		int after = SkipSpaces(csc, index + access.Length);
		// A '(' or '<' after the name marks a call or a generic use rather than a value access.
		// That rejects it and leaves position unchanged.
		if (after < csc.Length && (csc[after] == '(' || csc[after] == '<'))
		{
			return false;
		}
		position = index + access.Length;
		return true;
	}

	private bool HasRefOrOutParameter()
	{
		if (parameters != null)
		{
			foreach (MethodParameter parameter in parameters)
			{
				if (parameter.IsRef || parameter.IsOut)
				{
					return true;
				}
			}
		}
		return false;
	}

	private void AddDependency(List<string> typesToAddDependenciesFor)
	{
		// derivedName is the type the member was found on. Each type enters the list once, however
		// many of its members match.
		if (!typesToAddDependenciesFor.Contains(derivedName))
		{
			typesToAddDependenciesFor.Add(derivedName);
		}
	}

	/// <summary>
	/// Writes the member's Python declaration once, at indentBy levels: "def __init__(self, ...)", a method (static ones
	/// under @staticmethod) or a property (@property, and its setter where it has one), with "..." as body. Where overloads accept the same
	/// number of arguments, the parameters are written as *args.
	/// </summary>
	private void WriteDeclaration(StringBuilder output, int indentBy, InvocationFormat format, int argumentCount)
	{
		if (declarationWritten)
		{
			return;
		}
		declarationWritten = true;
		var indent = new StringBuilder();
		for (int level = 0; level < indentBy; level++)
		{
			indent.Append(format.IndentUnit);
		}
		// With Foo(int) and Foo(string) linked and one argument, both accept it, so the stub
		// becomes "def foo(self, *args)". Properties pass 0 here.
		bool ambiguous = false;
		foreach (FeatureCandidate overload in overloads)
		{
			ambiguous |= overload.parameterSet.Accepts(argumentCount);
		}
		var header = new StringBuilder("def ");
		if (IsConstructor)
		{
			header.Append("__init__(self");
		}
		else if (kind == FeatureTypes.Properties)
		{
			output.Append(indent).Append("@property").Append('\n');
			header.Append(name).Append("(self");
		}
		else
		{
			if (isStatic)
			{
				output.Append(indent).Append("@staticmethod").Append('\n');
			}
			header.Append(name).Append(isStatic ? "(" : "(self");
		}
		// first tracks whether a comma is needed. Only static methods open with "(" and nothing
		// before; the others already hold self.
		bool first = isStatic && !IsConstructor && kind != FeatureTypes.Properties;
		if (ambiguous)
		{
			header.Append(first ? "*args" : ", *args");
		}
		else if (parameters != null)
		{
			foreach (MethodParameter parameter in parameters)
			{
				// A params parameter is written as *name, with no hint and no default.
				header.Append(first ? "" : ", ").Append(parameter.IsParams ? "*" : "").Append(parameter.Name);
				first = false;
				if (format.TypeHints && !parameter.IsParams)
				{
					// Hints are written as quoted strings, e.g. x: "System.Int32".
					header.Append(": \"").Append(parameter.TypeText).Append('"');
				}
				if (parameter.DefaultValue.Length > 0 && !parameter.IsParams)
				{
					// The spacing follows PEP 8: " = " after an annotation, "=" without one.
					header.Append(format.TypeHints ? " = " : "=").Append(PythonValue(parameter.DefaultValue));
				}
			}
		}
		header.Append(')');
		// Constructors get no return hint, since __init__ returns nothing.
		if (format.TypeHints && !IsConstructor && returnTypeText.Length > 0)
		{
			header.Append(" -> \"").Append(returnTypeText).Append('"');
		}
		header.Append(':');
		output.Append(indent).Append(header).Append('\n');
		output.Append(indent).Append(format.IndentUnit).Append("...").Append('\n');
		// A settable property gets a second stub after the getter, named like it, taking value
		// typed by the return type.
		if (kind == FeatureTypes.Properties && hasSet)
		{
			output.Append(indent).Append('@').Append(name).Append(".setter").Append('\n');
			output.Append(indent).Append("def ").Append(name).Append("(self, value")
				.Append(format.TypeHints && returnTypeText.Length > 0 ? ": \"" + returnTypeText + "\"" : "").Append("):").Append('\n');
			output.Append(indent).Append(format.IndentUnit).Append("...").Append('\n');
		}
	}

	private static string PythonValue(string csharpValue)
	{
		// Only the literals null, true and false are translated; any other default, e.g. "1.5f",
		// is copied as written.
		switch (csharpValue)
		{
			case "null":
				return "None";
			case "true":
				return "True";
			case "false":
				return "False";
			default:
				return csharpValue;
		}
	}

	/// <summary>A type text is resolved when every name in it is namespace-qualified, so no generic parameter ("T") is left in it.</summary>
	private static bool IsResolved(string typeText)
	{
		// Splitting on brackets, commas and spaces leaves the bare names. An empty type text has
		// no parts and so counts as resolved.
		foreach (string part in typeText.Split('<', '>', ',', '[', ']', ' '))
		{
			if (part.Length > 0 && part.IndexOf('.') == -1)
			{
				return false;
			}
		}
		return true;
	}

	private static int SkipSpaces(string text, int index)
	{
		while (index < text.Length && char.IsWhiteSpace(text[index]))
		{
			index++;
		}
		return index;
	}

	private static int SkipTypeArguments(string text, int index)
	{
		// The index is returned unchanged when no '<' stands there, so callers can call this
		// unconditionally.
		if (index >= text.Length || text[index] != '<')
		{
			return index;
		}
		// Nesting is counted, so "<A<B>>" is skipped as a whole.
		int depth = 0;
		for (int position = index; position < text.Length; position++)
		{
			char c = text[position];
			if (c == '<')
			{
				depth++;
			}
			else if (c == '>')
			{
				depth--;
				if (depth == 0)
				{
					return position + 1;
				}
			}
			else if (!(char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == ',' || c == '[' || c == ']' || c == '?' || char.IsWhiteSpace(c)))
			{
				return index;
			}
		}
		return index;
	}
}
