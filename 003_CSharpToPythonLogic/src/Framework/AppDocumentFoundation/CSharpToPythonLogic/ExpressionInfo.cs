/// <summary>
/// The operands around an operator that a <see cref="CSharpToPythonLogic.CSharpDeclaration"/> converts, and the
/// expansion of compound assignments so that their operator can be converted.
/// </summary>
internal static class ExpressionInfo
{
    /// <summary>The operand that ends just before the operator at the given index.</summary>
    public static string ExtractExpressionBefore(string code, int operatorIndex, Precedence precedence)
        => LogicalOperands.TraverseLeft(code, operatorIndex, precedence);

    /// <summary>The operand that follows the operator whose last character is at the given index.</summary>
    public static string ExtractExpressionAfter(string code, int operatorEndIndex, Precedence precedence)
        => LogicalOperands.TraverseRight(code, operatorEndIndex, precedence);

    public static void SplitTypeName(string text, out string name, out string typeArguments, out string suffix)
        => ExpressionHelpers.SplitTypeExpression(text, out name, out typeArguments, out suffix);

    /// <summary>
    /// When the operand that ends at the given index is followed by the operator as a compound assignment
    /// ("a += b"), rewrites it as "a = a + (b)" so that the binary operator can be converted; returns true then.
    /// </summary>
    public static bool CheckForExtensionBinaryOperation(ref string code, string operand, string operatorSymbol, int operandEnd)
    {
        // Whitespace between the operand and the operator is skipped, so "a  += b" is found as
        // well as "a+=b".
        int index = operandEnd;
        while (index < code.Length && char.IsWhiteSpace(code[index]))
            index++;
        // An empty symbol never matches, so nothing is rewritten for it.
        if (operatorSymbol.Length == 0 || string.CompareOrdinal(code, index, operatorSymbol, 0, operatorSymbol.Length) != 0)
            return false;

        int equalsIndex = index + operatorSymbol.Length;
        // Exactly one '=' must follow the symbol. For "a += b" with symbol "+", equalsIndex is the
        // '='. A second '=' ("+==") is rejected.
        if (equalsIndex >= code.Length || code[equalsIndex] != '=' || (equalsIndex + 1 < code.Length && code[equalsIndex + 1] == '='))
            return false;

        int rightStart = equalsIndex + 1;
        int rightEnd = rightStart;
        // The right side runs to ';', a comma or an unmatched closer. Bracket groups and literals
        // are skipped whole, so a ';' or ',' inside them does not end it. An unclosed group stops
        // the scan there.
        while (rightEnd < code.Length && code[rightEnd] != ';')
        {
            char c = code[rightEnd];
            if (c == '(' || c == '[' || c == '{')
            {
                int close = LogicalOperands.FindClosing(code, rightEnd, c, c == '(' ? ')' : c == '[' ? ']' : '}');
                if (close < 0)
                    break;
                rightEnd = close + 1;
            }
            else if (c == ')' || c == ']' || c == '}' || c == ',')
                break;
            else if (LineScanner.IsLiteralStart(code, rightEnd))
            {
                int close = LineScanner.ClosingDelimiterIndex(code, rightEnd);
                if (close < 0)
                    break;
                rightEnd = close + 1;
            }
            else
                rightEnd++;
        }

        string right = code.Substring(rightStart, rightEnd - rightStart).Trim();
        if (right.Length == 0)
            return false;
        // If a single operand does not span the whole right side, it is parenthesised: "a *= b +
        // c" becomes "a = a * (b + c)".
        if (LogicalOperands.TraverseRight(right, -1, Precedence.None).Trim() != right)
            right = "(" + right + ")";

        string target = operand.Trim();
        // The prefix up to index keeps the target, and the tail from rightEnd keeps the ';': "x +=
        // 1;" becomes "x = x + 1;".
        code = code.Substring(0, index).TrimEnd() + " = " + target + " " + operatorSymbol + " " + right + code.Substring(rightEnd);
        return true;
    }
}
