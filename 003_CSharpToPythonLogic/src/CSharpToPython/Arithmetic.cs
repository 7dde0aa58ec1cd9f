using System.Globalization;

/// <summary>
/// Adds or takes one from an expression's text, as when an inclusive loop bound becomes an exclusive range limit.
/// </summary>
internal static class Arithmetic
{
    /// <summary>"n" gives "n + 1", "5" gives "6", "n - 1" gives "n".</summary>
    public static string Increment(string expression)
        => AddOne(expression, 1);

    /// <summary>"n" gives "n - 1", "5" gives "4", "n + 1" gives "n".</summary>
    public static string Decrement(string expression)
        => AddOne(expression, -1);

    private static string AddOne(string expression, int step)
    {
        string text = expression.Trim();
        if (Conditional.IsIntegerLiteral(text) && long.TryParse(text.Replace("_", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out long value))
            return (value + step).ToString(CultureInfo.InvariantCulture);

        string opposite = step > 0 ? "-" : "+";
        string compact = text.Replace(" ", "");
        if (compact.EndsWith(opposite + "1", StringComparison.Ordinal))
        {
            int operatorIndex = text.LastIndexOf(opposite[0]);
            string left = text.Substring(0, operatorIndex);
            if (LogicalOperands.TraverseLeft(text, operatorIndex, Precedence.Additive).Trim() == left.Trim())
                return left.Trim();
        }

        string operand = LogicalOperands.TraverseRight(text, -1, Precedence.Additive).Trim() == text ? text : "(" + text + ")";
        return operand + (step > 0 ? " + 1" : " - 1");
    }
}
