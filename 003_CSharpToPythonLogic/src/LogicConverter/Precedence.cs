/// <summary>
/// The C# binary operator levels, from the tightest binding to the loosest. An operand that is read at a given
/// level takes in the operators of that level and of every tighter level, and stops at any looser operator.
/// None takes in no operator at all (a single primary expression with its member accesses, calls and indexers).
/// </summary>
internal enum Precedence
{
    None,
    UnaryOps,
    Multiplicative,
    Additive,
    BitShifts,
    Relational,
    Equality,
    BitwiseAnd,
    BitwiseXor,
    BitwiseOr
}
