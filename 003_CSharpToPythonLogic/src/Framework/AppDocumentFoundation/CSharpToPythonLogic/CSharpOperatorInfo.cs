/// <summary>
/// What a <see cref="CSharpDeclaration"/> needs to know about the operator it converts: the member name that the
/// converted operator declaration gets (the same names Operators gives the declarations) and its operand precedence.
/// </summary>
internal static class CSharpOperatorInfo
{
    public static string GetOperator(LogicalOperationType type)
        => Operators.ToOperatorName(type);

    public static string GetOperatorCastAsMemberName(string castType)
        => Operators.ToCastReturnDataType(castType);

    public static Precedence GetMethodBaseType(LogicalOperationType type)
        => Operators.GetPrecedence(type);

    /// <summary>True for the operators that take only the operand they are applied to, so that their converted
    /// form can be called on that operand.</summary>
    public static bool IsExtensionDeclaration(LogicalOperationType type)
    {
        switch (type)
        {
            case LogicalOperationType.OpIncrement:
            case LogicalOperationType.OpDecrement:
            case LogicalOperationType.OpLogicalNot:
            case LogicalOperationType.OpOnesComplement:
            case LogicalOperationType.OpUnaryNegation:
            case LogicalOperationType.OpUnaryPlus:
                return true;
            default:
                return false;
        }
    }
}
