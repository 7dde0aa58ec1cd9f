/*
 * Rewrites one line's numeric literals, and the \x escapes inside its string and char literals,
 * into Python's forms, copying everything else as it is. Convert walks the line once against
 * LineScanner's literal mask. Characters inside literals go through the escape handling. Outside
 * literals, StartsNumber decides where a number begins, ReadNumber finds where it ends, and
 * ConvertNumber builds the Python text. The line is reassigned only when some piece actually
 * changed.
 */
using System.Text;

/// <summary>
/// C# literals written as Python literals in the final pass: numbers lose their type suffixes (a real suffix on a whole
/// number keeps the number real: <c>2f</c> is <c>2.0</c>), leading zeros and doubled digit separators, and the
/// variable-length <c>\x</c> escapes of strings and chars become Python's fixed-length <c>\x</c> and <c>\u</c> escapes.
/// </summary>
internal static class LiteralConverter
{
    /// <summary>Converts the numeric, string and char literals of the line.</summary>
    public static void Convert(ref string line)
    {
        if (line.Length == 0)
            return;

        bool[] literal = LineScanner.LiteralMask(line);
        StringBuilder result = new StringBuilder(line.Length);
        bool changed = false;
        int i = 0;
        while (i < line.Length)
        {
            if (literal[i])
            {
                if (line[i] == '\\' && i + 1 < line.Length && line[i + 1] == 'x' && literal[i + 1])
                {
                    int digitsEnd = i + 2;
                    while (digitsEnd < line.Length && digitsEnd - i - 2 < 4 && literal[digitsEnd] && Uri.IsHexDigit(line[digitsEnd]))
                        digitsEnd++;
                    int digitCount = digitsEnd - i - 2;
                    if (digitCount > 0 && digitCount != 2)
                    {
                        string digits = line.Substring(i + 2, digitCount);
                        result.Append(digitCount == 1 ? "\\x0" + digits : "\\u" + digits.PadLeft(4, '0'));
                        changed = true;
                        i = digitsEnd;
                        continue;
                    }
                }

                // Any other escape is copied as a pair, so an escaped backslash is never read
                // again as the start of an escape. For example, \\x41 copies \\ and then x41 as
                // plain characters.
                if (line[i] == '\\' && i + 1 < line.Length && literal[i + 1])
                {
                    result.Append(line, i, 2);
                    i += 2;
                    continue;
                }

                result.Append(line[i]);
                i++;
                continue;
            }

            // Reached only outside literals, so digits inside strings or chars are never treated
            // as numbers.
            if (StartsNumber(line, i))
            {
                int end = ReadNumber(line, i, literal);
                string number = line.Substring(i, end - i);
                string converted = ConvertNumber(number);
                changed |= converted != number;
                result.Append(converted);
                i = end;
                continue;
            }

            result.Append(line[i]);
            i++;
        }

        if (changed)
            line = result.ToString();
    }

    /// <summary>A number starts with a digit (or with '.' and a digit) that does not continue an identifier or a number.</summary>
    private static bool StartsNumber(string line, int index)
    {
        char c = line[index];
        bool startsWithPoint = c == '.' && index + 1 < line.Length && char.IsDigit(line[index + 1]);
        if (!char.IsDigit(c) && !startsWithPoint)
            return false;

        if (index == 0)
            return true;

        // A digit after an identifier character or a '.' continues a name or an earlier number, as
        // in x1. A leading '.' after ')' or ']' is member access, not a number like .5.
        char previous = line[index - 1];
        if (IdentifierScanning.IsIdentifierChar(previous) || previous == '.')
            return false;
        return !startsWithPoint || (previous != ')' && previous != ']');
    }

    private static int ReadNumber(string line, int start, bool[] literal)
    {
        int i = start;
        // After a 0x or 0b prefix, digits are read with the hex test even for binary, and '_' is
        // kept for ConvertNumber to clean up.
        bool isHexOrBinary = line[i] == '0' && i + 1 < line.Length && (line[i + 1] == 'x' || line[i + 1] == 'X' || line[i + 1] == 'b' || line[i + 1] == 'B');
        if (isHexOrBinary)
        {
            i += 2;
            while (i < line.Length && !literal[i] && (Uri.IsHexDigit(line[i]) || line[i] == '_'))
                i++;
        }
        else
        {
            while (i < line.Length && !literal[i] && (char.IsDigit(line[i]) || line[i] == '_'))
                i++;
            // The fraction is taken only when a digit follows the point, so in 1.ToString() the
            // '.' stays as member access.
            if (i + 1 < line.Length && line[i] == '.' && char.IsDigit(line[i + 1]))
            {
                i++;
                while (i < line.Length && !literal[i] && (char.IsDigit(line[i]) || line[i] == '_'))
                    i++;
            }
            // The exponent is consumed only if a digit follows the optional sign. In 1e the 'e' is
            // left unread, since it is not a suffix letter either.
            if (i < line.Length && (line[i] == 'e' || line[i] == 'E'))
            {
                int exponent = i + 1;
                if (exponent < line.Length && (line[exponent] == '+' || line[exponent] == '-'))
                    exponent++;
                if (exponent < line.Length && char.IsDigit(line[exponent]))
                {
                    i = exponent;
                    while (i < line.Length && !literal[i] && (char.IsDigit(line[i]) || line[i] == '_'))
                        i++;
                }
            }
        }

        // Suffix letters are taken in any combination, so 10UL ends after the L.
        while (i < line.Length && !literal[i] && "uUlLfFdDmM".IndexOf(line[i]) > -1)
            i++;
        return i;
    }

    private static string ConvertNumber(string number)
    {
        bool isHexOrBinary = number.Length > 1 && number[0] == '0' && "xXbB".IndexOf(number[1]) > -1;

        int suffixStart = number.Length;
        // For hex, a trailing d, D, f or F is a digit, not a suffix, so 0x1F keeps its F. In
        // 0x10UL the suffix is ul.
        while (suffixStart > 0 && "uUlLfFdDmM".IndexOf(number[suffixStart - 1]) > -1 && !(isHexOrBinary && Uri.IsHexDigit(number[suffixStart - 1])))
            suffixStart--;
        string suffix = number.Substring(suffixStart).ToLowerInvariant();
        string digits = number.Substring(0, suffixStart);

        // Python allows only single underscores between digits, so 1__000_ becomes 1_000.
        while (digits.Contains("__"))
            digits = digits.Replace("__", "_");
        digits = digits.TrimEnd('_');

        if (isHexOrBinary)
            return digits;

        // A whole number loses its leading zeros (007 becomes 7, 000 becomes 0) and gains .0 with
        // an f, d or m suffix, so 2f becomes 2.0. A real number that starts with a point gains a
        // 0, so .5f becomes 0.5.
        bool isReal = digits.IndexOf('.') > -1 || digits.IndexOfAny(new[] { 'e', 'E' }) > -1;
        if (!isReal)
        {
            string trimmed = digits.TrimStart('0', '_');
            digits = trimmed.Length == 0 ? "0" : trimmed;
            if (suffix == "f" || suffix == "d" || suffix == "m")
                digits += ".0";
        }
        else if (digits.StartsWith('.'))
            digits = "0" + digits;

        return digits;
    }
}
