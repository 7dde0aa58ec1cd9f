/// <summary>
/// The overloadable C# operators, named after their operator-method names (op_Addition...).
/// </summary>
internal enum LogicalOperationType
{
    OpAddition,
    OpBitwiseAnd,
    OpBitwiseOr,
    OpDecrement,
    OpDivision,
    OpEquality,
    OpExclusiveOr,
    OpExplicitCast,
    OpGreaterThan,
    OpGreaterThanOrEqual,
    OpIncrement,
    OpInequality,
    OpLeftShift,
    OpLessThan,
    OpLessThanOrEqual,
    OpLogicalNot,
    OpModulus,
    OpMultiply,
    OpNotConverted,
    OpOnesComplement,
    OpRightShift,
    OpSubtraction,
    OpUnaryNegation,
    OpUnaryPlus
}
