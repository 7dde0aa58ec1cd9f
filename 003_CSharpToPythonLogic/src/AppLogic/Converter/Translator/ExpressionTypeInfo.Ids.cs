/// <summary>The members of <see cref="ExpressionTypeInfo"/> under the ids the converter passes use (_g2413).</summary>
internal sealed partial class ExpressionTypeInfo
{
	public string _g365 => Name;
	public string _g712 => TypeArguments;
	public string Copyright_LorriVik_g386 => ArraySuffix;
	public bool _g2434 => IsFullyQualified;
	public bool _g2437 => IsEnum;
	public TypeOptions _g2438 => Options;
	public bool Copyright_LorriVik_g2441 => HasIncrementOperator;
	public bool _g2442 => HasDecrementOperator;

	/// <summary>
	/// ConvertExpression as the main pass calls it, with its converter (or null) for the state: the conversion state is the
	/// run-wide <see cref="ConversionState.Instance"/>.
	/// </summary>
	public static void _g2455(ExpressionTypeInfo type, ref string expression, bool isTopLevel, ref int start, ref int end, string ownerName, List<string> usedNames, ref int memberIndex, ConversionContext converter)
		=> ConvertExpression(type, ref expression, isTopLevel, ref start, ref end, ownerName, usedNames, ref memberIndex, converter == null ? null : ConversionState.Instance);
}
