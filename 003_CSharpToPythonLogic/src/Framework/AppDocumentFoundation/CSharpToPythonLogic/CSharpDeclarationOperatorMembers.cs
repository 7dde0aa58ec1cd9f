/// <summary>
/// The names under which the operator converter (Methods.cs) and the expression type info use a
/// <see cref="CSharpDeclaration"/> (the Operator, OperatorInfo and CSharpDeclaration aliases).
/// </summary>
internal static class CSharpDeclarationOperatorMembers
{
    /// <summary>
    /// These extension members give CSharpDeclaration the alias names its callers use, and each one
    /// only forwards to the declaration's own method.
    /// </summary>
    extension(CSharpDeclaration declaration)
    {
        /// <summary>The operator this declaration converts.</summary>
        public LogicalOperationType Condition => declaration.OperatorType;

        /// <summary>The operator this declaration converts.</summary>
        public LogicalOperationType Kind => declaration.OperatorType;

        // Forwards to ConvertUnaryOperator, which may rewrite code and advance converted through
        // the ref parameters.
        public bool ConvertPre(ref string code, string symbol, bool symbolPrecedesOperand, string typeName, string operand, List<string> conversionLines, ref int converted, int operandStart, int operandEnd)
            => declaration.ConvertUnaryOperator(ref code, symbol, symbolPrecedesOperand, typeName, operand, conversionLines, ref converted, operandStart, operandEnd);

        // Forwards to ConvertBinaryOperator with the same operand span, but with no conversion
        // lines or counter.
        public bool Convert(ref string code, string symbol, bool symbolPrecedesOperand, string typeName, string operand, int operandStart, int operandEnd)
            => declaration.ConvertBinaryOperator(ref code, symbol, symbolPrecedesOperand, typeName, operand, operandStart, operandEnd);

        // Forwards to ConvertToPython, which may move both indexes as it edits the expression.
        public void ConvertCast(ref string expression, string name, string type, ref int operatorIndex, ref int nameStartIndex)
            => declaration.ConvertToPython(ref expression, name, type, ref operatorIndex, ref nameStartIndex);
    }
}
