/// <summary>
/// Decides by scanning whether text is a C# numeric literal: ReadDigits reads hexadecimal, binary
/// or decimal digits, and whatever is left is then checked against the integer or real suffixes.
/// </summary>
internal static class CSNumber
{
    /// <summary>True if the text is a C# numeric literal: decimal, hexadecimal (0x) or binary (0b), with digit separators, fraction, exponent and type suffix.</summary>
    public static bool IsNumericLiteral(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        string literal = text.Trim();
        if (literal.Length == 0)
            return false;

        int i = 0;
        // Because of Length > 2, "0x" alone falls to the decimal path, where "0" is read and the
        // suffix "x" is rejected.
        if (literal.Length > 2 && literal[0] == '0' && (literal[1] == 'x' || literal[1] == 'X'))
        {
            i = 2;
            if (!ReadDigits(literal, ref i, Uri.IsHexDigit))
                return false;

            return IsIntegerSuffix(literal.Substring(i));
        }

        if (literal.Length > 2 && literal[0] == '0' && (literal[1] == 'b' || literal[1] == 'B'))
        {
            i = 2;
            if (!ReadDigits(literal, ref i, c => c == '0' || c == '1'))
                return false;

            return IsIntegerSuffix(literal.Substring(i));
        }

        // ".5" has no integer part but passes through the fraction, while "1." fails because a '.'
        // must be followed by digits.
        bool hasIntegerPart = ReadDigits(literal, ref i, char.IsAsciiDigit);
        bool isReal = false;
        if (i < literal.Length && literal[i] == '.')
        {
            i++;
            if (!ReadDigits(literal, ref i, char.IsAsciiDigit))
                return false;

            isReal = true;
        }
        else if (!hasIntegerPart)
            return false;

        if (i < literal.Length && (literal[i] == 'e' || literal[i] == 'E'))
        {
            i++;
            if (i < literal.Length && (literal[i] == '+' || literal[i] == '-'))
                i++;
            if (!ReadDigits(literal, ref i, char.IsAsciiDigit))
                return false;

            isReal = true;
        }

        string suffix = literal.Substring(i);
        if (suffix.Length == 0 || IsRealSuffix(suffix))
            return true;

        // Integer suffixes pass only without a fraction or exponent, so "5L" passes and "1.5L"
        // fails, while "5m" passes as a real suffix.
        return !isReal && IsIntegerSuffix(suffix);
    }

    /// <summary>True if the text is a value of a numeric type: a numeric literal with an optional sign ("5", "-1", "+2.5f").</summary>
    public static bool IsNumericType(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        string value = text.Trim();
        // A lone "-" keeps its sign and fails, while "- 5" drops the sign and the space and is
        // accepted.
        if (value.Length > 1 && (value[0] == '-' || value[0] == '+'))
            value = value.Substring(1).TrimStart();

        return IsNumericLiteral(value);
    }

    private static bool ReadDigits(string text, ref int i, Func<char, bool> isDigit)
    {
        int start = i;
        while (i < text.Length && (isDigit(text[i]) || (text[i] == '_' && i > start)))
            i++;

        // Trailing underscores are given back, so "0x1F_u" stops with "_u" as its suffix and is
        // rejected; an underscore is read only after a first digit.
        while (i > start && text[i - 1] == '_')
            i--;

        return i > start;
    }

    private static bool IsIntegerSuffix(string suffix)
    {
        // Lower-casing lets any mix of case pass, such as "UL" or "Lu".
        switch (suffix.ToLowerInvariant())
        {
            case "":
            case "u":
            case "l":
            case "ul":
            case "lu":
                return true;
            default:
                return false;
        }
    }

    private static bool IsRealSuffix(string suffix)
    {
        return suffix.Length == 1 && "fFdDmM".IndexOf(suffix[0]) > -1;
    }
}
