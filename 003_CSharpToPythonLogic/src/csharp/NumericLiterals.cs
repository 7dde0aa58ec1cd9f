using System.Globalization;

/// <summary>Numeric literals: recognising them, their values, and the value after an enum member's value.</summary>
internal static class NumericLiterals
{
    /// <summary>Whether the text is an integer literal (decimal, hexadecimal or binary).</summary>
    public static bool IsIntegerLiteral(string text) => Conditional.IsIntegerLiteral(text);

    /// <summary>Whether the text is a literal; <paramref name="literalType"/> is its data type (<see cref="DataType.Empty"/> if it is none).</summary>
    public static bool IsLiteral(string text, out DataType literalType)
    {
        literalType = CSharpDeclarationAnalysis.LiteralType(text.Trim());
        return literalType != DataType.None;
    }

    /// <summary>The value of an integer literal (hexadecimal, binary, digit separators and suffixes allowed); 0 if the text is none.</summary>
    public static int IntegerValue(string text)
    {
        long value = ParseInteger(text);
        // A value outside the int range gives 0, the same as text that is no literal. For example
        // "0x1_0000_0000" gives 0.
        return value > int.MaxValue || value < int.MinValue ? 0 : (int)value;
    }

    /// <summary>
    /// The value of the enum member that follows a member with the given value: the next integer (in the same notation), or
    /// the value expression plus one.
    /// </summary>
    public static string NextEnumValue(string previousValue)
    {
        string text = previousValue.Trim();
        bool negative = text.StartsWith('-');
        string digits = negative ? text.Substring(1).Trim() : text;
        if (Conditional.IsIntegerLiteral(digits))
        {
            // A sign is handled here because ParseInteger accepts digits only. For example "-5"
            // gives -5 + 1 = -4.
            long next = (negative ? -ParseInteger(digits) : ParseInteger(digits)) + 1;
            // Only non-negative hexadecimal keeps its notation, in upper case: "0x0f" gives "0x10"
            // and "0xFF" gives "0x100".
            if (!negative && digits.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return "0x" + next.ToString("X", CultureInfo.InvariantCulture);
            return next.ToString(CultureInfo.InvariantCulture);
        }
        // A compound expression is parenthesised, so "A | B" gives "(A | B) + 1" and not "A | B +
        // 1".
        return (LineExpressions.IsCompound(text) ? "(" + text + ")" : text) + " + 1";
    }

    private static long ParseInteger(string text)
    {
        // Digit separators are removed before the literal check, so "1_000" parses as 1000.
        string literal = text.Trim().Replace("_", "");
        if (!Conditional.IsIntegerLiteral(literal))
            return 0;
        // Integer suffixes are stripped, so "10UL" parses as 10.
        literal = literal.TrimEnd('u', 'U', 'l', 'L');
        try
        {
            if (literal.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return Convert.ToInt64(literal.Substring(2), 16);
            if (literal.StartsWith("0b", StringComparison.OrdinalIgnoreCase))
                return Convert.ToInt64(literal.Substring(2), 2);
            // NumberStyles.None allows digits only, with no sign or white space.
            return long.Parse(literal, NumberStyles.None, CultureInfo.InvariantCulture);
        }
        catch (OverflowException)
        {
            return 0;
        }
    }
}
