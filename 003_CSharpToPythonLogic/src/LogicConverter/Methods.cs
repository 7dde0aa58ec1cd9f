using System;
using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>
/// Methods that are helpful for converting operators.
/// </summary>
internal static partial class Operators
{
	/// <summary>
	/// This returns the precedence level for the given logical operation type.
	/// </summary>
	/// <param name="type">This indicates the logical operator type.</param>
	/// <returns>This returns the precedence level for the given logical operation type.</returns>
	public static Precedence GetPrecedence(LogicalOperationType type)
	{
		// Each group maps to the level one step tighter than its own (multiplicative gives
		// UnaryOps, additive gives Multiplicative). This matches the boundary levels passed in
		// ManuallyConvertLogicalExpressions, so a result from here can be used directly as an
		// operand boundary.
		switch (type)
		{
			case LogicalOperationType.OpDivision: case LogicalOperationType.OpModulus: case LogicalOperationType.OpMultiply:
				return Precedence.UnaryOps;
			case LogicalOperationType.OpAddition: case LogicalOperationType.OpSubtraction:
				return Precedence.Multiplicative;
			case LogicalOperationType.OpLeftShift: case LogicalOperationType.OpRightShift:
				return Precedence.Additive;
			case LogicalOperationType.OpGreaterThan: case LogicalOperationType.OpGreaterThanOrEqual: case LogicalOperationType.OpLessThan: case LogicalOperationType.OpLessThanOrEqual:
				return Precedence.BitShifts;
			case LogicalOperationType.OpEquality: case LogicalOperationType.OpInequality:
				return Precedence.Relational;
			case LogicalOperationType.OpBitwiseAnd:
				return Precedence.Equality;
			case LogicalOperationType.OpExclusiveOr:
				return Precedence.BitwiseAnd;
			case LogicalOperationType.OpBitwiseOr:
				return Precedence.BitwiseXor;
			default:
				return Precedence.None;
		}
	}

	/// <summary>
	/// This determines whether the given logical operation type can be combined with an equals sign to create a compound assignment.
	/// </summary>
	/// <param name="type">This indicates the logical operator type.</param>
	/// <returns>True is returned when the given logical operation type can be combined with an equals sign to create a compound assignment; otherwise, false is returned.</returns>
	public static bool CompoundAssignable(LogicalOperationType type)
	{
		// Returns true for every binary symbol that GetBinaryLogicalOperationType recognises, and
		// false for unary and unrecognised types.
		switch (type)
		{
			case LogicalOperationType.OpAddition: case LogicalOperationType.OpBitwiseAnd: case LogicalOperationType.OpBitwiseOr: case LogicalOperationType.OpDivision:
			case LogicalOperationType.OpEquality: case LogicalOperationType.OpExclusiveOr: case LogicalOperationType.OpGreaterThan: case LogicalOperationType.OpGreaterThanOrEqual:
			case LogicalOperationType.OpInequality: case LogicalOperationType.OpLeftShift: case LogicalOperationType.OpLessThan: case LogicalOperationType.OpLessThanOrEqual:
			case LogicalOperationType.OpModulus: case LogicalOperationType.OpMultiply: case LogicalOperationType.OpRightShift: case LogicalOperationType.OpSubtraction:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// This converts operators from operator overloading methods to their normal form.
	/// </summary>
	/// <param name="code">The code to be converted.</param>
	public static void ConvertOperatorOverloadingDeclarations(ref string code)
	{
		var type = GetLogicalOperationType(code);
		if (type == LogicalOperationType.OpNotConverted)
			return;

		if (type == LogicalOperationType.OpExplicitCast)
		{
			// Remove the explicit keyword:
			string explicitKeyword = "explicit";
			code = Strings.Replace(code, explicitKeyword + " ", "", false, true);

			// Name the cast after its return data type:
			int operatorPos = code.IndexOf("operator ");
			// The return type is the text between "operator " and the first '('. For example,
			// "public static operator Foo(Bar b)" gives start at 'F' and returnDataType "Foo".
			int start = operatorPos + "operator".Length + 1;
			int openParenPos = code.IndexOf('(', start);
			string parameters = Common.RemoveMethodDataTypesSpaced(code, openParenPos);
			// A cast is renamed only when it takes exactly one parameter. Any other declaration
			// keeps the text left after "explicit " was removed.
			if (parameters.Length > 0 && Strings.Split(parameters, ',', false).Count == 1)
			{
				string returnDataType = code.Substring(start, openParenPos - start);
				string returnDataTypeConverted = ToCastReturnDataType(returnDataType);
				// The "operator " keyword is replaced by the return type followed by the cast's
				// name. For example, "operator Foo(Bar b)" becomes "Foo toFoo(Bar b)" with
				// camel-case names, or "Foo to_Foo(Bar b)" otherwise.
				code = code[..operatorPos] + returnDataType + " " + returnDataTypeConverted + code[openParenPos..];
			}
		}
		else
		{
			string member = ToOperatorName(type);
			// Every occurrence of "operator" plus the symbol is replaced. For example, "operator
			// ==" becomes "op_equals", and unary minus becomes "op_unary_negation" because it
			// shares the "-" symbol with subtraction.
			code = code.Replace("operator " + ToOperatorSymbol(type), member);
		}
	}

	/// <summary>
	/// This returns the logical operation type based on the given code.
	/// </summary>
	/// <param name="code">The code to be checked.</param>
	/// <returns>This returns the logical operation type based on the given code.</returns>
	public static LogicalOperationType GetLogicalOperationType(string code)
	{
		// Longer symbols must be tested before their prefixes, because Contains("operator !") also
		// matches "operator !=" and "operator <" also matches "operator <<" and "operator <=".
		// Moving a shorter test above a longer one would misclassify the declaration.
		if (code.Contains("operator =="))
			return LogicalOperationType.OpEquality;
		if (code.Contains("operator !="))
			return LogicalOperationType.OpInequality;
		if (code.Contains("operator !"))
			return LogicalOperationType.OpLogicalNot;
		if (code.Contains("operator ~"))
			return LogicalOperationType.OpOnesComplement;
		if (code.Contains("operator ++"))
			return LogicalOperationType.OpIncrement;
		if (code.Contains("operator --"))
			return LogicalOperationType.OpDecrement;
		if (code.Contains("operator %"))
			return LogicalOperationType.OpModulus;
		if (code.Contains("operator &"))
			return LogicalOperationType.OpBitwiseAnd;
		if (code.Contains("operator |"))
			return LogicalOperationType.OpBitwiseOr;
		if (code.Contains("operator ^"))
			return LogicalOperationType.OpExclusiveOr;
		if (code.Contains("operator *"))
			return LogicalOperationType.OpMultiply;
		if (code.Contains("operator /"))
			return LogicalOperationType.OpDivision;
		if (code.Contains("operator <<"))
			return LogicalOperationType.OpLeftShift;
		if (code.Contains("operator <="))
			return LogicalOperationType.OpLessThanOrEqual;
		if (code.Contains("operator <"))
			return LogicalOperationType.OpLessThan;
		if (code.Contains("operator >>"))
			return LogicalOperationType.OpRightShift;
		if (code.Contains("operator >="))
			return LogicalOperationType.OpGreaterThanOrEqual;
		if (code.Contains("operator >"))
			return LogicalOperationType.OpGreaterThan;

		// Plus and minus are tested only after "++" and "--", and the symbol alone cannot tell
		// unary from binary. The parameter count decides: one parameter is unary, two is binary.
		// Any other count, or an empty list, falls through to the later checks.
		int pos = code.IndexOf("operator +");
		if (pos > -1)
		{
			int openParenPos = code.IndexOf('(', pos);
			string parameters = Common.RemoveMethodDataTypes(code, openParenPos);
			if (parameters.Length > 0)
			{
				var parameterList = Strings.Split(parameters, ',', false);
				if (parameterList.Count == 1)
					return LogicalOperationType.OpUnaryPlus;
				if (parameterList.Count == 2)
					return LogicalOperationType.OpAddition;
			}
		}

		pos = code.IndexOf("operator -");
		if (pos > -1)
		{
			int openParenPos = code.IndexOf('(', pos);
			string parameters = Common.RemoveMethodDataTypes(code, openParenPos);
			if (parameters.Length > 0)
			{
				var parameterList = Strings.Split(parameters, ',', false);
				if (parameterList.Count == 1)
					return LogicalOperationType.OpUnaryNegation;
				if (parameterList.Count == 2)
					return LogicalOperationType.OpSubtraction;
			}
		}

		// Explicit casts are recognised last, after every operator symbol has failed. A
		// declaration matching none of the checks, including an implicit cast, is left
		// unconverted.
		if (Strings.IndexOfToken(code, "explicit", 0, true) > -1)
			return LogicalOperationType.OpExplicitCast;

		return LogicalOperationType.OpNotConverted;
	}

	/// <summary>
	/// This returns the expression indicator out of the given symbol.
	/// </summary>
	/// <param name="symbol">This indicates the operator symbol.</param>
	/// <returns>This returns the expression indicator out of the given symbol.</returns>
	public static LogicalOperationType GetUnaryLogicalOperationType(string symbol)
	{
		switch (symbol)
		{
			case "--":
				return LogicalOperationType.OpDecrement;
			case "++":
				return LogicalOperationType.OpIncrement;
			case "!":
				return LogicalOperationType.OpLogicalNot;
			case "~":
				return LogicalOperationType.OpOnesComplement;
			case "+":
				return LogicalOperationType.OpUnaryPlus;
			case "-":
				return LogicalOperationType.OpUnaryNegation;
			default:
				return LogicalOperationType.OpNotConverted;
		}
	}

	/// <summary>
	/// This returns the expression indicator out of the given symbol.
	/// </summary>
	/// <param name="symbol">This indicates the operator symbol.</param>
	/// <returns>This returns the expression indicator out of the given symbol.</returns>
	public static LogicalOperationType GetBinaryLogicalOperationType(string symbol)
	{
		switch (symbol)
		{
			case "+":
				return LogicalOperationType.OpAddition;
			case "&":
				return LogicalOperationType.OpBitwiseAnd;
			case "|":
				return LogicalOperationType.OpBitwiseOr;
			case "/":
				return LogicalOperationType.OpDivision;
			case "==":
				return LogicalOperationType.OpEquality;
			case "^":
				return LogicalOperationType.OpExclusiveOr;
			case ">":
				return LogicalOperationType.OpGreaterThan;
			case ">=":
				return LogicalOperationType.OpGreaterThanOrEqual;
			case "!=":
				return LogicalOperationType.OpInequality;
			case "<<":
				return LogicalOperationType.OpLeftShift;
			case "<":
				return LogicalOperationType.OpLessThan;
			case "<=":
				return LogicalOperationType.OpLessThanOrEqual;
			case "%":
				return LogicalOperationType.OpModulus;
			case "*":
				return LogicalOperationType.OpMultiply;
			case ">>":
				return LogicalOperationType.OpRightShift;
			case "-":
				return LogicalOperationType.OpSubtraction;
			default:
				return LogicalOperationType.OpNotConverted;
		}
	}

	/// <summary>
	/// This returns the expression-operator symbol out of the given type.
	/// </summary>
	/// <param name="type">This indicates the expression type.</param>
	/// <returns>This returns the expression-operator symbol out of the given type.</returns>
	public static string ToOperatorSymbol(LogicalOperationType type)
	{
		// Unary plus and negation share symbols with addition and subtraction. The reverse lookup
		// therefore needs the unary/binary context that GetUnaryLogicalOperationType or
		// GetBinaryLogicalOperationType supplies.
		switch (type)
		{
			case LogicalOperationType.OpAddition:
				return "+";
			case LogicalOperationType.OpBitwiseAnd:
				return "&";
			case LogicalOperationType.OpBitwiseOr:
				return "|";
			case LogicalOperationType.OpDecrement:
				return "--";
			case LogicalOperationType.OpDivision:
				return "/";
			case LogicalOperationType.OpEquality:
				return "==";
			case LogicalOperationType.OpExclusiveOr:
				return "^";
			case LogicalOperationType.OpGreaterThan:
				return ">";
			case LogicalOperationType.OpGreaterThanOrEqual:
				return ">=";
			case LogicalOperationType.OpIncrement:
				return "++";
			case LogicalOperationType.OpInequality:
				return "!=";
			case LogicalOperationType.OpLeftShift:
				return "<<";
			case LogicalOperationType.OpLessThan:
				return "<";
			case LogicalOperationType.OpLessThanOrEqual:
				return "<=";
			case LogicalOperationType.OpLogicalNot:
				return "!";
			case LogicalOperationType.OpModulus:
				return "%";
			case LogicalOperationType.OpMultiply:
				return "*";
			case LogicalOperationType.OpOnesComplement:
				return "~";
			case LogicalOperationType.OpRightShift:
				return ">>";
			case LogicalOperationType.OpSubtraction:
				return "-";
			case LogicalOperationType.OpUnaryNegation:
				return "-";
			case LogicalOperationType.OpUnaryPlus:
				return "+";
			default:
				// Unmapped types yield an empty string.
				return "";
		}
	}

	/// <summary>
	/// This returns the return data type out of an explicit operator declaration.
	/// </summary>
	/// <param name="returnDataType">This is the data type that is being returned.</param>
	/// <returns>This returns the return data type out of an explicit operator declaration.</returns>
	public static string ToCastReturnDataType(string returnDataType)
	{
		// Camel-case names pass the type through Strings.NonGeneric first; the other form uses the
		// type as given.
		if (Language.CamelCaseNames)
			return "to" + Identifiers.FirstCharToUpper(Strings.NonGeneric(returnDataType));
		else
			return "to_" + Identifiers.FirstCharToUpper(returnDataType);
	}

	/// <summary>
	/// This returns an operator name that can be used in place of an actual
	/// operator for for defining programming-language-compatible operators.
	/// </summary>
	/// <param name="type">This indicates the logical operator type.</param>
	/// <returns>This returns an operator name that can be used in place of an actual
	/// operator for for defining programming-language-compatible operators.</returns>
	public static string ToOperatorName(LogicalOperationType type)
	{
		switch (type)
		{
			case LogicalOperationType.OpAddition:
				if (Language.CamelCaseNames)
					return "opAdd";
				else
					return "op_add";
			case LogicalOperationType.OpBitwiseAnd:
				if (Language.CamelCaseNames)
					return "opBitwiseAnd";
				else
					return "op_bitwise_and";
			case LogicalOperationType.OpBitwiseOr:
				if (Language.CamelCaseNames)
					return "opBitwiseOr";
				else
					return "op_bitwise_or";
			case LogicalOperationType.OpDecrement:
				if (Language.CamelCaseNames)
					return "opDecrement";
				else
					return "op_decrement";
			case LogicalOperationType.OpDivision:
				if (Language.CamelCaseNames)
					return "opDivide";
				else
					return "op_divide";
			case LogicalOperationType.OpEquality:
				if (Language.CamelCaseNames)
					return "opEquals";
				else
					return "op_equals";
			case LogicalOperationType.OpExclusiveOr:
				if (Language.CamelCaseNames)
					return "opXOr";
				else
					return "op_xor";
			case LogicalOperationType.OpGreaterThan:
				if (Language.CamelCaseNames)
					return "opGreaterThan";
				else
					return "op_greater_than";
			case LogicalOperationType.OpGreaterThanOrEqual:
				if (Language.CamelCaseNames)
					return "opGreaterThanOrEquals";
				else
					return "op_greater_than_or_equals";
			case LogicalOperationType.OpIncrement:
				if (Language.CamelCaseNames)
					return "opIncrement";
				else
					return "op_increment";
			case LogicalOperationType.OpInequality:
				if (Language.CamelCaseNames)
					return "opNotEquals";
				else
					return "op_not_equals";
			case LogicalOperationType.OpLeftShift:
				if (Language.CamelCaseNames)
					return "opLeftShift";
				else
					return "op_left_shift";
			case LogicalOperationType.OpLessThan:
				if (Language.CamelCaseNames)
					return "opLessThan";
				else
					return "op_less_than";
			case LogicalOperationType.OpLessThanOrEqual:
				if (Language.CamelCaseNames)
					return "opLessThanOrEquals";
				else
					return "op_less_than_or_equals";
			case LogicalOperationType.OpLogicalNot:
				if (Language.CamelCaseNames)
					return "opLogicalNot";
				else
					return "op_logical_not";
			case LogicalOperationType.OpModulus:
				if (Language.CamelCaseNames)
					return "opMod";
				else
					return "op_mod";
			case LogicalOperationType.OpMultiply:
				if (Language.CamelCaseNames)
					return "opMultiply";
				else
					return "op_multiply";
			case LogicalOperationType.OpOnesComplement:
				if (Language.CamelCaseNames)
					return "opOnesComplement";
				else
					return "op_ones_complement";
			case LogicalOperationType.OpRightShift:
				if (Language.CamelCaseNames)
					return "opRightShift";
				else
					return "op_right_shift";
			case LogicalOperationType.OpSubtraction:
				if (Language.CamelCaseNames)
					return "opSubtract";
				else
					return "op_subtract";
			case LogicalOperationType.OpUnaryNegation:
				if (Language.CamelCaseNames)
					return "opUnaryNegation";
				else
					return "op_unary_negation";
			case LogicalOperationType.OpUnaryPlus:
				if (Language.CamelCaseNames)
					return "opUnaryPlus";
				else
					return "op_unary_plus";
			default:
				// Unmapped types, including explicit casts, yield an empty string; casts are named
				// by ToCastReturnDataType instead.
				return "";
		}
	}

	/// <summary>
	/// Each list is searched by one pass of ManuallyConvertLogicalExpressions. Two-character
	/// symbols are listed before their one-character prefixes.
	/// </summary>
	private static readonly IReadOnlyList<string> UnaryOps = new[] { "!", "~", "++", "--", "+", "-" };

	private static readonly IReadOnlyList<string> Multiplications = new[] { "*", "/", "%" };

	private static readonly IReadOnlyList<string> Additions = new[] { "+", "-" };

	private static readonly IReadOnlyList<string> BitShifts = new[] { ">>", "<<" };

	private static readonly IReadOnlyList<string> Relationals = new[] { "<=", ">=", "<", ">" };

	private static readonly IReadOnlyList<string> Equalities = new[] { "==", "!=" };

	private static readonly IReadOnlyList<string> BitwiseAnds = new string[] { "&" };

	private static readonly IReadOnlyList<string> BitwiseXors = new string[] { "^" };

	private static readonly IReadOnlyList<string> BitwiseOrs = new string[] { "|" };

	/// <summary>
	/// This method is meant to manually convert pre and post unary increments and
	/// decrements when they are not converted automatically.
	/// In the process, logical expressions are added to transform the code from operator
	/// overloading method syntax to normal programming-language-compatible expressions.
	/// </summary>
	/// <param name="code">This is the code to be modified.</param>
	/// <param name="converter">This is the code converter in use.</param>
	/// <param name="index">
	/// On input, this indicates the index of the next character to be processed within the given code.
	/// On output, this indicates the index to begin processing at the end of this method.
	/// </param>
	public static void ManuallyConvertLogicalExpressions(ref string code, List<string> converter, ref int index)
	{
		// Pass 1 - find unary operators:
		ConvertOperatorSymbol(ref code, UnaryOps, converter, ref index);

		// Pass 2 - find binary operators, in order of precedence:
		ConvertPostOperatorSymbol(ref code, Multiplications, Precedence.UnaryOps, converter, ref index);
		// These passes must run from tightest to loosest binding. A multiplication is then already
		// rewritten before an addition traverses its operands, and each pass gets the next-tighter
		// level as its operand boundary.
		ConvertPostOperatorSymbol(ref code, Additions, Precedence.Multiplicative, converter, ref index);
		ConvertPostOperatorSymbol(ref code, BitShifts, Precedence.Additive, converter, ref index);
		ConvertPostOperatorSymbol(ref code, Relationals, Precedence.BitShifts, converter, ref index);
		ConvertPostOperatorSymbol(ref code, Equalities, Precedence.Relational, converter, ref index);
		ConvertPostOperatorSymbol(ref code, BitwiseAnds, Precedence.Equality, converter, ref index);
		ConvertPostOperatorSymbol(ref code, BitwiseXors, Precedence.BitwiseAnd, converter, ref index);
		ConvertPostOperatorSymbol(ref code, BitwiseOrs, Precedence.BitwiseXor, converter, ref index);
	}

	/// <summary>
	/// Locates unary operator symbols in the given code.
	/// </summary>
	/// <param name="code">The code to be modified.</param>
	/// <param name="list">A list of operator symbols to be searched for.</param>
	/// <param name="converter">This is the code converter in use.</param>
	/// <param name="index">The next character index where the first result will be highlighted.</param>
	private static void ConvertOperatorSymbol(ref string code, IReadOnlyList<string> list, List<string> converter, ref int index)
	{
		// The search starts at pos + 1, so -1 begins at index 0 and every skip or conversion moves
		// forward by at least one character.
		int pos = -1;
		while ((pos = Common.GetFirstMatch(code, pos + 1, list, out string symbol)) > -1)
		{
			// An exit request stops the pass immediately and leaves the code partly converted.
			if (AppCore.SignalExit)
				return;

			// A postfix increment or decrement is tried first, using the operand on its left. If
			// no overload converts it, control falls through to the prefix handling on the right.
			if (symbol == "++" || symbol == "--")
			{
				// A postfix increment or decrement follows its operand:
				string operand = LogicalOperands.TraverseLeft(code, pos, Precedence.UnaryOps).Trim();
				if (operand.Length > 0 && TypeNames.Split(operand, out string type, out string ns, out string _, false, false))
				{
					IReadOnlyList<Operator> operators = MetaInfo.Current.GetOperators(type, Namespaces.Split(ns));
					if (operators != null && HasSymbolOfKind(operators, GetUnaryLogicalOperationType(symbol), out List<Operator> operatorList))
					{
						// The operand is found by searching backwards from the symbol, so the
						// nearest earlier copy of the same text is the one rewritten.
						int number = code.LastIndexOf(operand, pos);
						int end = number + operand.Length;
						// This may shorten the code by two characters and moves end to match;
						// number stays valid because it is before both removals.
						RemoveExcessParentheses(ref code, ref operand, number, ref end);
						bool converted = false;
						foreach (Operator logicalOperatorInfo in operatorList)
						{
							if (logicalOperatorInfo.ConvertPre(ref code, symbol, false, type, operand, converter, ref index, number, end))
							{
								converted = true;
								break;
							}
						}

						// After a conversion, the search resumes one character past the old
						// position in the rewritten code instead of rescanning from the start.
						if (converted)
							continue;
					}
				}
			}
			else if (symbol == "+")
			{
				// Advancing pos here, together with the pos + 1 in the loop, skips both characters
				// of "++" when it is matched as a lone "+".
				if (pos + 1 < code.Length && code[pos + 1] == '+')
				{
					// This will prevent the two plus signs from being misunderstood as a batch of unary positions (which would be invalid).
					pos++;
					continue;
				}
			}
			else if (symbol == "-")
			{
				if (pos + 1 < code.Length && code[pos + 1] == '-')
				{
					// This will prevent the two plus or minus signs from being misunderstood as a batch of unary positions (which would be invalid).
					pos++;
					continue;
				}
			}

			// A sign that follows an operand is binary, not unary:
			if (symbol == "+" || symbol == "-")
			{
				// A sign directly after a letter, digit, underscore, ')' or ']' follows an
				// operand. It is left for the binary passes and never treated as unary here.
				if (pos > 0)
				{
					char preChar = Strings.GetChar(code, pos - 1);
					if (Identifiers.IsLetter(preChar))
						continue;
					if (Char.IsDigit(preChar))
						continue;
					if (preChar == '_')
						continue;
					if (preChar == ')')
						continue;
					if (preChar == ']')
						continue;
				}
			}

			int endOperatorPos = pos + symbol.Length;
			// A prefix operator applies to the operand on its right, bounded at unary precedence.
			string operator2 = LogicalOperands.TraverseRight(code, endOperatorPos - 1, Precedence.UnaryOps).Trim();

			// Take care of pre-unary operators:
			if (operator2.Length > 0)
			{
				if (TypeNames.Split(operator2, out string type, out string ns, out _, false, false))
				{
					IReadOnlyList<Operator> operators = MetaInfo.Current.GetOperators(type, Namespaces.Split(ns));
					if (operators != null)
					{
						if (HasSymbolOfKind(operators, GetUnaryLogicalOperationType(symbol), out List<Operator> operatorList))
						{
							int number = code.IndexOf(operator2, endOperatorPos);
							int end = number + operator2.Length;
							RemoveExcessParentheses(ref code, ref operator2, number, ref end);
							bool converted = false;
							foreach (Operator logicalOperatorInfo in operatorList)
							{
								// The true argument marks the operand as lying to the right of the
								// symbol; the postfix call above passes false.
								if (logicalOperatorInfo.ConvertPre(ref code, symbol, true, type, operator2, converter, ref index, number, end))
								{
									converted = true;
									break;
								}
							}

							if (converted)
								continue;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Locates binary operator symbols in the given code.
	/// </summary>
	/// <param name="code">The code to be modified.</param>
	/// <param name="searchList">This is the list of operators to be searched.</param>
	/// <param name="precedence">This is the precedence level used for the operand boundaries.</param>
	/// <param name="converter">This is the code converter in use.</param>
	/// <param name="index">The next character index where the first result will be highlighted.</param>
	private static void ConvertPostOperatorSymbol(ref string code, IReadOnlyList<string> searchList, Precedence precedence, List<string> converter, ref int index)
	{
		// This loop has the same start-at-pos-plus-one scan as the unary pass.
		int pos = -1;
		while ((pos = Common.GetFirstMatch(code, pos + 1, searchList, out string symbol)) > -1)
		{
			if (symbol == ">")
			{
				// A '>' that starts ">>" or ">=" is skipped, so the relational pass does not split
				// a shift or comparison that belongs to another pass.
				if (pos + 1 < code.Length && (code[pos + 1] == '>' || code[pos + 1] == '='))
				{
					// This will prevent the greater signs from being misunderstood as a bitshift right or greater-than-equals operator.
					pos++;
					continue;
				}
			}
			else if (symbol == "<")
			{
				// A '<' followed by '<', '=' or '>' is skipped for the same reason; "<>" is left
				// alone as well.
				if (pos + 1 < code.Length && (code[pos + 1] == '<' || code[pos + 1] == '=' || code[pos + 1] == '>'))
				{
					// This will prevent the less signs from being misunderstood as a bitshift left or less-than-equals operator.
					pos++;
					continue;
				}
			}
			else if (symbol == "+")
			{
				if (pos + 1 < code.Length && code[pos + 1] == '+')
				{
					// This will prevent the two plus signs from being misunderstood as a batch of unary positions (which would be invalid).
					pos++;
					continue;
				}
			}
			else if (symbol == "-")
			{
				if (pos + 1 < code.Length && code[pos + 1] == '-')
				{
					// This will prevent the two plus or minus signs from being misunderstood as a batch of unary positions (which would be invalid).
					pos++;
					continue;
				}
			}

			// The left operand's type is tried first. The right operand's type is consulted only
			// when the left one has no overload that converts the symbol.
			string operator1 = LogicalOperands.TraverseLeft(code, pos, precedence).Trim();

			// Take care of all other operators from this point on:
			if (operator1.Length > 0 && TypeNames.Split(operator1, out string type1, out string ns1, out string _, false, false))
			{
				IReadOnlyList<Operator> operators = MetaInfo.Current.GetOperators(type1, Namespaces.Split(ns1));
				if (operators != null && HasSymbolOfKind(operators, GetBinaryLogicalOperationType(symbol), out List<Operator> operatorList))
				{
					// As in the unary pass, the nearest earlier copy of the operand text before
					// the symbol is taken as its position.
					int number = code.LastIndexOf(operator1, pos);
					int e = number + operator1.Length;
					RemoveExcessParentheses(ref code, ref operator1, number, ref e);
					bool converted = false;
					foreach (Operator logicalOperatorInfo in operatorList)
					{
						if (logicalOperatorInfo.Convert(ref code, symbol, false, type1, operator1, number, e))
						{
							converted = true;
							break;
						}
					}

					if (converted)
						continue;
				}
			}

			int end = pos + symbol.Length;
			string operator2 = LogicalOperands.TraverseRight(code, end - 1, precedence).Trim();

			if (operator2.Length > 0 && TypeNames.Split(operator2, out string type2, out string ns2, out string _, false, false))
			{
				IReadOnlyList<Operator> operators = MetaInfo.Current.GetOperators(type2, Namespaces.Split(ns2));
				if (operators != null)
				{
					if (HasSymbolOfKind(operators, GetBinaryLogicalOperationType(symbol), out List<Operator> operatorList))
					{
						int number = code.IndexOf(operator2, end);
						int e = number + operator2.Length;
						RemoveExcessParentheses(ref code, ref operator2, number, ref e);
						bool converted = false;
						foreach (Operator logicalOperatorInfo in operatorList)
						{
							// True marks the matched operand as the right-hand one, so the
							// conversion can keep operand order.
							if (logicalOperatorInfo.Convert(ref code, symbol, true, type2, operator2, number, e))
							{
								converted = true;
								break;
							}
						}

						if (converted)
							continue;
					}
				}
			}
		}
	}

	/// <summary>
	/// This removes the outermost parentheses from the given data type expression and adjusts the nearby position variable accordingly.
	/// </summary>
	/// <param name="code">On input, this is the code to be modified. On output, this is the code after possible parenthesis removal.</param>
	/// <param name="dataType">On input, this is the data type expression to be modified. On output, this is the expression after possible parenthesis removal.</param>
	/// <param name="pos">This identifies the position of the given data type within the given code.</param>
	/// <param name="end">This is the index of the end of the given data type (one past the last character).</param>
	private static void RemoveExcessParentheses(ref string code, ref string dataType, int pos, ref int end)
	{
		// Parentheses are stripped only when the pair at pos closes exactly at the operand's last
		// character. For example, "(a) + (b)" starting at the first '(' is left alone, because
		// that '(' closes before the end.
		if (code[pos] == '(' && code[end - 1] == ')' && end - 1 == Common.IndexOfClosingCharacter(code, pos))
		{
			if (pos - 1 > -1)
			{
				char preChar = Strings.GetChar(code, pos - 1);
				// A preceding identifier character, digit, '>', ')' or ']' means the parentheses
				// belong to a call or argument list, so they must stay.
				if (Identifiers.IsLetter(preChar) || preChar == '_' || Char.IsDigit(preChar) || preChar == '>' || preChar == ')' || preChar == ']')
					return;
			}

			// The closing parenthesis is removed before the opening one so that pos still points
			// at the right character. For example, "x = (a) + b" with pos 4 and end 7 becomes "x =
			// a + b", with end 5 and dataType "a".
			code = code.Remove(end - 1, 1);
			code = code.Remove(pos, 1);
			end -= 2;
			dataType = dataType[1..^1];
		}
	}

	/// <summary>
	/// This gets a list of operators that match the given kind.
	/// </summary>
	/// <param name="operators">This is a list of operators to be searched.</param>
	/// <param name="kind">This is the operator kind to be searched for.</param>
	/// <param name="operatorList">On output, when at least one operator symbol is found, it will be contained in this list.</param>
	/// <returns>True is returned when at least one operator is found; otherwise, false is returned.</returns>
	private static bool HasSymbolOfKind(IReadOnlyList<Operator> operators, LogicalOperationType kind, out List<Operator> operatorList)
	{
		// A new list is created on every call. An unknown symbol maps to OpNotConverted, which
		// matches only operators whose Condition is that value.
		operatorList = new();
		foreach (Operator logicalOperatorInfo in operators)
		{
			if (logicalOperatorInfo.Condition == kind)
				operatorList.Add(logicalOperatorInfo);
		}

		return operatorList.Count > 0;
	}
}
