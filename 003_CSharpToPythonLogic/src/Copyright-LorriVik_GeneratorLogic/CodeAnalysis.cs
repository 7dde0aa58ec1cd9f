/*
 * Answers the analysis passes' questions about source text. HasCodeInBlock walks the lines of one
 * conditional-compilation branch, counting nested #if blocks, until it meets code or the directive
 * that ends the branch. EvaluateConstant hands the text to ConstantEvaluator, a recursive-descent
 * reader in which each Read method covers one precedence level and calls the next tighter one for
 * its operands. The readers share a cursor and a failure flag, and any failure makes
 * EvaluateConstant return the trimmed text unchanged. The type-name helpers pass straight through
 * to TypeNameParser.
 */
using System.Globalization;

/// <summary>Questions the analysis passes ask about the source: conditional-compilation blocks, constant values and type names.</summary>
internal static class CodeAnalysis
{
    /// <summary>
    /// True if the branch of a conditional-compilation block that starts at <paramref name="startIndex"/> holds a line of code
    /// (not blank, not a comment) before its "#elif", "#else" or "#endif"; nested blocks count as part of the branch.
    /// </summary>
    public static bool HasCodeInBlock(IReadOnlyList<string> lines, int startIndex)
    {
        // Counts the #if blocks opened inside this branch; only at depth 0 does an #else, #elif or
        // #endif end the branch.
        int depth = 0;
        // A negative start index is read as 0.
        for (int i = Math.Max(startIndex, 0); i < lines.Count; i++)
        {
            string line = lines[i].Trim();
            if (line.Length == 0 || line == "ignore" || line.StartsWith(LineComments.Marker, StringComparison.Ordinal))
                continue;

            // Directive lines never count as code; for "#if B", "#endif", "#else", depth goes to
            // 1, back to 0, and then the #else returns false.
            if (line[0] == '#')
            {
                // Reads the directive's name from just after '#'; names such as "region" or
                // "define" match no case here and are skipped.
                string directive = IdentifierScanning.IdentifierAt(line.Substring(1), 0);
                if (directive == "if")
                    depth++;
                else if (directive == "endif")
                {
                    // An #endif at depth 0 closes the block this branch belongs to.
                    if (depth == 0)
                        return false;
                    depth--;
                }
                else if ((directive == "else" || directive == "elif") && depth == 0)
                    return false;

                continue;
            }

            return true;
        }

        // Reaching the end of the lines without code gives false.
        return false;
    }

    /// <summary>
    /// The value of an integer constant expression ("1 &lt;&lt; 4" gives "16", "0x10 | 1" gives "17"); the expression itself
    /// when it is not made of integer literals and operators only.
    /// </summary>
    public static string EvaluateConstant(string expression)
    {
        ConstantEvaluator evaluator = new ConstantEvaluator(expression);
        return evaluator.TryEvaluate(out long value) ? value.ToString(CultureInfo.InvariantCulture) : expression.Trim();
    }

    /// <summary>The type's name without namespace and type arguments ("List" for "System.Collections.Generic.List&lt;int&gt;").</summary>
    public static string GetSimpleName(string typeName) => TypeNameParser.GetNonGenericName(typeName);

    /// <summary>Splits "List&lt;int&gt;[]" into "List", "&lt;int&gt;" and "[]".</summary>
    public static void SplitTypeName(string typeText, out string typeName, out string typeArguments, out string arraySuffix)
        => TypeNameParser.SplitTypeName(typeText, out typeName, out typeArguments, out arraySuffix);

    /// <summary>Reads an integer expression with C#'s operators and precedence: unary + - ~, * / %, + -, &lt;&lt; &gt;&gt;, &amp;, ^, |.</summary>
    private sealed class ConstantEvaluator
    {
        private readonly string text;
        /// <summary>
        /// The read position and the failure flag are shared by every Read method; once failed is
        /// set, each operator loop stops.
        /// </summary>
        private int position;
        private bool failed;

        public ConstantEvaluator(string text)
        {
            this.text = text ?? "";
        }

        public bool TryEvaluate(out long value)
        {
            position = 0;
            value = ReadOr();
            SkipSpaces();
            // The whole text must be consumed, so "1 2" fails when the cursor stops at '2', and
            // blank text fails too.
            return !failed && position == text.Length && text.Trim().Length > 0;
        }

        /// <summary>
        /// The loosest level; in "0x10 | 1 &amp; 3" the &amp; binds first (1 &amp; 3 = 1), then 16
        /// | 1 gives 17.
        /// </summary>
        private long ReadOr()
        {
            long value = ReadXor();
            while (!failed && TakeOperator("|"))
                value |= ReadXor();
            return value;
        }

        private long ReadXor()
        {
            long value = ReadAnd();
            while (!failed && TakeOperator("^"))
                value ^= ReadAnd();
            return value;
        }

        private long ReadAnd()
        {
            long value = ReadShift();
            while (!failed && TakeOperator("&"))
                value &= ReadShift();
            return value;
        }

        private long ReadShift()
        {
            long value = ReadAdditive();
            while (!failed)
            {
                // C# masks a long's shift count to its low six bits, so "1 << 64" gives 1.
                if (TakeOperator("<<"))
                    value <<= (int)ReadAdditive();
                else if (TakeOperator(">>"))
                    value >>= (int)ReadAdditive();
                else
                    break;
            }
            return value;
        }

        private long ReadAdditive()
        {
            long value = ReadMultiplicative();
            while (!failed)
            {
                if (TakeOperator("+"))
                    value += ReadMultiplicative();
                else if (TakeOperator("-"))
                    value -= ReadMultiplicative();
                else
                    break;
            }
            return value;
        }

        private long ReadMultiplicative()
        {
            long value = ReadUnary();
            while (!failed)
            {
                if (TakeOperator("*"))
                    value *= ReadUnary();
                else if (TakeOperator("/") || TakeOperator("%"))
                {
                    // TakeOperator has already moved past the operator, so the character before
                    // the cursor tells '/' from '%'.
                    bool isDivision = text[position - 1] == '/';
                    long divisor = ReadUnary();
                    // A zero divisor fails the evaluation instead of throwing
                    // DivideByZeroException.
                    if (divisor == 0)
                    {
                        failed = true;
                        return 0;
                    }
                    value = isDivision ? value / divisor : value % divisor;
                }
                else
                    break;
            }
            return value;
        }

        private long ReadUnary()
        {
            // Unary operators recurse to the right: "--5" gives 5, "~0" gives -1, and "1 -- 2"
            // reads as 1 - (-2) = 3.
            if (TakeOperator("-"))
                return -ReadUnary();
            if (TakeOperator("+"))
                return ReadUnary();
            if (TakeOperator("~"))
                return ~ReadUnary();
            return ReadPrimary();
        }

        private long ReadPrimary()
        {
            SkipSpaces();
            if (position < text.Length && text[position] == '(')
            {
                // A parenthesised part restarts at the loosest level; a missing ')' fails.
                position++;
                long value = ReadOr();
                SkipSpaces();
                if (position < text.Length && text[position] == ')')
                    position++;
                else
                    failed = true;
                return value;
            }

            int start = position;
            // Letters, digits and '_' form one token, so "0x1F", "1_000" and "10UL" are each read
            // whole; the underscores and the u/l suffix letters are then stripped.
            while (position < text.Length && (char.IsLetterOrDigit(text[position]) || text[position] == '_'))
                position++;

            string literal = text.Substring(start, position - start).Replace("_", "").TrimEnd('u', 'U', 'l', 'L');
            NumberStyles style = NumberStyles.None;
            int prefix = 0;
            if (literal.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                style = NumberStyles.AllowHexSpecifier;
                prefix = 2;
            }
            else if (literal.StartsWith("0b", StringComparison.OrdinalIgnoreCase))
            {
                return ReadBinary(literal.Substring(2));
            }

            // NumberStyles.None allows no sign or spaces; "0x" with nothing after it, or a value
            // beyond long's range, fails.
            if (literal.Length > prefix && long.TryParse(literal.Substring(prefix), style, CultureInfo.InvariantCulture, out long number))
                return number;

            failed = true;
            return 0;
        }

        private long ReadBinary(string digits)
        {
            long value = 0;
            // More than 63 binary digits marks failure, though the loop still runs; "0b101" builds
            // 1, 2, 5.
            if (digits.Length == 0 || digits.Length > 63)
                failed = true;
            foreach (char digit in digits)
            {
                if (digit != '0' && digit != '1')
                {
                    failed = true;
                    return 0;
                }
                value = value * 2 + (digit - '0');
            }
            return value;
        }

        /// <summary>Takes the operator at the position; a single '&lt;', '&gt;', '&amp;' or '|' is not taken from a longer operator.</summary>
        private bool TakeOperator(string op)
        {
            SkipSpaces();
            if (position + op.Length > text.Length || string.CompareOrdinal(text, position, op, 0, op.Length) != 0)
                return false;

            // A single '&', '|', '<' or '>' is refused when doubled or followed by '=', so "1 ||
            // 2" and "1 &= 2" fail.
            if (op.Length == 1 && position + 1 < text.Length && "&|<>".IndexOf(op[0]) > -1 && (text[position + 1] == op[0] || text[position + 1] == '='))
                return false;

            position += op.Length;
            return true;
        }

        private void SkipSpaces()
        {
            while (position < text.Length && char.IsWhiteSpace(text[position]))
                position++;
        }
    }
}
