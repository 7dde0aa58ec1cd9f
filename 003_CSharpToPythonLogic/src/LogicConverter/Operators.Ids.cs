using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="Operators"/> under the ids the converter passes use (_g1199).</summary>
internal static partial class Operators
{
	public static LogicalOperationType _g1203(string code) => GetLogicalOperationType(code);

	public static void _g1217(ref string code, List<string> converter, ref int index) => ManuallyConvertLogicalExpressions(ref code, converter, ref index);
}
