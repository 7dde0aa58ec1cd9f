/// <summary>The members of <see cref="ExpressionTypeInfo"/> under the ids the converter passes use (ExpressionTypeInfo).</summary>
internal sealed partial class ExpressionTypeInfo
{
	public string _g365 => Name;
	public string Copyright_LorriVik_g386 => ArraySuffix;

	/// <summary>
	/// ConvertExpression as the main pass calls it, with its converter (or null) for the state: the conversion state is the
	/// run-wide <see cref="ConversionState.Instance"/>.
	/// </summary>
	public static void _g2455(ExpressionTypeInfo type, ref string expression, bool isTopLevel, ref int start, ref int end, string ownerName, List<string> usedNames, ref int memberIndex, ConversionContext converter)
		=> ConvertExpression(type, ref expression, isTopLevel, ref start, ref end, ownerName, usedNames, ref memberIndex, converter == null ? null : ConversionState.Instance);
}
