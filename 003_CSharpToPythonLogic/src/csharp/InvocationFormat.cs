/// <summary>How FeatureCandidate writes the Python declaration of a .NET member it recognises in a call.</summary>
internal sealed class InvocationFormat
{
	/// <summary>The text of one indentation level.</summary>
	public string IndentUnit { get; }
	/// <summary>Whether parameters and return values carry type hints (the .NET type names, as string annotations).</summary>
	public bool TypeHints { get; }

	public InvocationFormat(string indentUnit, bool typeHints)
	{
		IndentUnit = indentUnit;
		TypeHints = typeHints;
	}
}
