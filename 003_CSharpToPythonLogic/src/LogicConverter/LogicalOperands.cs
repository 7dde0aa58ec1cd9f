/// <summary>
/// Finds the operand text on either side of an operator in a line of C# code. An operand is a primary expression
/// (identifier, literal, parenthesized group, object creation) with its member accesses, calls, indexers and
/// generic arguments; the given precedence says which unary and binary operators it may take in as well.
/// </summary>
internal static class LogicalOperands
{
    /// <summary>
    /// Keywords that can never be an operand, or part of one. ReadPrimaryRight refuses to start an
    /// operand at one and ReadPrimaryLeft stops in front of one. IsUnaryPosition treats one as the
    /// start of an expression, so in "return -x" the '-' is taken as a unary prefix of x.
    /// </summary>
    private static readonly HashSet<string> NonOperandWords = new HashSet<string>
    {
        "return", "case", "throw", "yield", "await", "else", "in", "out", "ref", "params", "is", "as", "goto",
        "var", "const", "readonly", "static", "public", "private", "protected", "internal", "when", "and", "or", "not",
        "if", "while", "for", "foreach", "switch", "using", "lock", "catch", "do", "fixed", "unchecked", "checked"
    };

    /// <summary>
    /// Words that, placed before a parenthesized group, make that group stand alone. In "if (a)",
    /// reading left from the ')' ends at the '(' instead of taking "if" as the name of a called
    /// method.
    /// </summary>
    private static readonly HashSet<string> StatementWords = new HashSet<string>
    {
        "if", "while", "for", "foreach", "switch", "using", "lock", "catch", "return", "fixed", "when"
    };

    /// <summary>
    /// Returns the operand that ends just before the given index (the index of the operator), with the white space
    /// between it and the operator; "" when there is none.
    /// </summary>
    public static string TraverseLeft(string code, int end, Precedence precedence)
    {
        // A null or empty line has no operands.
        if (string.IsNullOrEmpty(code))
            return "";
        // An end beyond the text is clamped to the text's length, so the caller may pass
        // code.Length.
        if (end > code.Length)
            end = code.Length;
        if (end <= 0)
            return "";

        // i walks leftwards. start stays at end until an operand has been read, so nothing read
        // gives "".
        int i = end - 1;
        int start = end;
        while (true)
        {
            // Each round reads one operand leftwards (with its prefixes when unary operators are
            // allowed), then looks for a binary operator in front of it. Example: in "x = a + b <
            // c", with end at '<' and precedence Additive, "b" is read, '+' (Additive) is taken
            // in, then "a" is read. '=' has no level, which ends the loop and gives "a + b ".
            i = SkipSpacesLeft(code, i);
            if (i < 0 || !ReadPrimaryLeft(code, ref i))
                break;

            // Prefixes are taken in only when the precedence allows unary operators, going by the
            // enum's order.
            if (precedence >= Precedence.UnaryOps)
                ReadPrefixLeft(code, ref i);
            // start is set only after a whole operand is read, so an operator with nothing before
            // it is left out of the result.
            start = i + 1;

            int j = SkipSpacesLeft(code, i);
            // An operator is taken in only when its level is not above the given precedence in the
            // enum's order; otherwise it belongs to an outer expression.
            if (j < 0 || !ReadBinaryOperatorLeft(code, j, out int length, out Precedence level) || level > precedence)
                break;
            // Moves to the character just before the operator, where the next operand must end.
            i = j - length;
        }

        // The result runs from the first operand to end, so it keeps the white space before the
        // operator.
        if (start >= end)
            return "";
        return code.Substring(start, end - start);
    }

    /// <summary>
    /// Returns the operand that begins just after the given index (the index of the last character of the operator,
    /// or -1 to read from the start of the text), with the white space between the operator and it; "" when there is none.
    /// </summary>
    public static string TraverseRight(string code, int position, Precedence precedence)
    {
        if (string.IsNullOrEmpty(code))
            return "";
        // position is the operator's last character. -1 gives begin 0, and any lower value is
        // clamped to 0.
        int begin = position + 1;
        if (begin < 0)
            begin = 0;
        if (begin >= code.Length)
            return "";

        int i = begin;
        int end = begin;
        while (true)
        {
            // Mirror of TraverseLeft. Each round reads prefixes, a primary and its postfixes,
            // records end, then looks for a binary operator the precedence allows. The result
            // keeps the white space after the operator.
            i = SkipSpacesRight(code, i);
            if (precedence >= Precedence.UnaryOps)
                ReadPrefixRight(code, ref i);
            if (!ReadPrimaryRight(code, ref i, precedence))
                break;
            ReadPostfixRight(code, ref i);
            end = i;

            int j = SkipSpacesRight(code, i);
            // A missing operator, or one with no level or a level above the precedence, ends the
            // operand at the last recorded end.
            if (!ReadBinaryOperatorRight(code, j, out int length, out Precedence level) || level > precedence)
                break;
            i = j + length;
        }

        if (end <= begin)
            return "";
        return code.Substring(begin, end - begin);
    }

    #region reading to the right

    /// <summary>
    /// Consumes unary operators and casts in front of the operand. For example, "-(int)x" is read
    /// up to the 'x'.
    /// </summary>
    private static void ReadPrefixRight(string code, ref int i)
    {
        while (i < code.Length)
        {
            char c = code[i];
            if (c == '!' || c == '~' || c == '-' || c == '+' || c == '&' || c == '*')
            {
                // A sign followed by '=' is an operator such as "-=" or "!=", not a prefix, so
                // reading stops there.
                if (i + 1 < code.Length && code[i + 1] == '=')
                    return;
                i++;
                // "++" and "--" are consumed as one prefix.
                if (i < code.Length && (code[i] == '+' || code[i] == '-') && code[i] == code[i - 1])
                    i++;
                i = SkipSpacesRight(code, i);
            }
            else if (c == '(' && IsCastAt(code, i, out int close))
                i = SkipSpacesRight(code, close + 1);
            else
                return;
        }
    }

    private static bool ReadPrimaryRight(string code, ref int i, Precedence precedence)
    {
        if (i >= code.Length)
            return false;

        char c = code[i];
        // A string or character literal counts as a primary. An unclosed literal gives no operand.
        if (LineScanner.IsLiteralStart(code, i))
        {
            int close = LineScanner.ClosingDelimiterIndex(code, i);
            if (close < 0)
                return false;
            i = close + 1;
            return true;
        }

        // A parenthesized group is one primary. A cast in front of it was already consumed by
        // ReadPrefixRight.
        if (c == '(')
        {
            int close = FindClosing(code, i, '(', ')');
            if (close < 0)
                return false;
            i = close + 1;
            return true;
        }

        if (c == '[')
        {
            int close = FindClosing(code, i, '[', ']');
            if (close < 0)
                return false;
            i = close + 1;
            return true;
        }

        // Numbers take letters (suffixes, hex digits), '_' separators, a '.' followed by a digit,
        // and an exponent sign. Example: "1.5e-3" is read whole, while in "0x1E-1" the 'E' is a
        // hex digit, so IsHexNumberBefore stops the number before "-1".
        if (char.IsDigit(c) || (c == '.' && i + 1 < code.Length && char.IsDigit(code[i + 1])))
        {
            i++;
            while (i < code.Length && (char.IsLetterOrDigit(code[i]) || code[i] == '_' ||
                (code[i] == '.' && i + 1 < code.Length && char.IsDigit(code[i + 1])) ||
                ((code[i] == '+' || code[i] == '-') && (code[i - 1] == 'e' || code[i - 1] == 'E') && !IsHexNumberBefore(code, i))))
                i++;
            return true;
        }

        if (IsIdentifierStart(c))
        {
            int wordStart = i;
            string word = ReadWordRight(code, ref i);
            // On a keyword, i is restored so the caller sees that nothing was read.
            if (NonOperandWords.Contains(word))
            {
                i = wordStart;
                return false;
            }
            // Object and array creation takes in the dotted type name with its generic lists and
            // '?', array rank brackets, the argument list and an initializer. Example: "new
            // List<int>(3) { 1 }" is one primary. For the target-typed "new()", only the argument
            // list is found.
            if (word == "new" || word == "stackalloc")
            {
                int j = SkipSpacesRight(code, i);
                while (j < code.Length && (IsIdentifierStart(code[j]) || code[j] == '.'))
                {
                    if (code[j] == '.')
                        j++;
                    else
                        ReadWordRight(code, ref j);
                    if (j < code.Length && code[j] == '<' && IsGenericListAt(code, j, out int genericClose))
                        j = genericClose + 1;
                    if (j < code.Length && code[j] == '?')
                        j++;
                }
                while (j < code.Length && code[j] == '[')
                {
                    int close = FindClosing(code, j, '[', ']');
                    if (close < 0)
                        break;
                    j = close + 1;
                }
                int k = SkipSpacesRight(code, j);
                if (k < code.Length && code[k] == '(')
                {
                    int close = FindClosing(code, k, '(', ')');
                    if (close > -1)
                        j = close + 1;
                }
                k = SkipSpacesRight(code, j);
                if (k < code.Length && code[k] == '{')
                {
                    int close = FindClosing(code, k, '{', '}');
                    if (close > -1)
                        j = close + 1;
                }
                i = j;
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes in member accesses, calls, indexers, generic argument lists and postfix operators
    /// until none follows.
    /// </summary>
    private static void ReadPostfixRight(string code, ref int i)
    {
        while (i < code.Length)
        {
            int j = SkipSpacesRight(code, i);
            if (j >= code.Length)
                return;
            char c = code[j];
            char next = j + 1 < code.Length ? code[j + 1] : '\0';

            // '.' but not the ".." of a range, "?.", "->" and "::" must be followed by an
            // identifier, or reading stops before them.
            if ((c == '.' && next != '.') || (c == '?' && next == '.') || (c == '-' && next == '>') || (c == ':' && next == ':'))
            {
                int k = SkipSpacesRight(code, j + (c == '.' ? 1 : 2));
                if (k >= code.Length || !IsIdentifierStart(code[k]))
                    return;
                ReadWordRight(code, ref k);
                i = k;
            }
            else if (c == '(' || c == '[')
            {
                int close = FindClosing(code, j, c, c == '(' ? ')' : ']');
                if (close < 0)
                    return;
                i = close + 1;
            }
            else if (c == '?' && next == '[')
            {
                int close = FindClosing(code, j + 1, '[', ']');
                if (close < 0)
                    return;
                i = close + 1;
            }
            else if (c == '<' && j == i && IsGenericListAt(code, j, out int genericClose))
                i = genericClose + 1;
            else if ((c == '+' || c == '-') && next == c && j == i)
            {
                int k = SkipSpacesRight(code, j + 2);
                if (k < code.Length && (IsIdentifierStart(code[k]) || char.IsDigit(code[k]) || code[k] == '('))
                    return;
                i = j + 2;
            }
            else if (c == '!' && next != '=' && j == i)
                i = j + 1;
            else
                return;
        }
    }

    private static bool ReadBinaryOperatorRight(string code, int j, out int length, out Precedence level)
    {
        length = 0;
        level = Precedence.None;
        if (j >= code.Length)
            return false;

        // Of the words, only "is" and "as" join operands, both at Relational level.
        if (IsIdentifierStart(code[j]))
        {
            int k = j;
            string word = ReadWordRight(code, ref k);
            if (word == "is" || word == "as")
            {
                length = word.Length;
                level = Precedence.Relational;
                return true;
            }
            return false;
        }

        // The longest operator at j is taken, so ">>=" is never read as ">>". LevelOf then rejects
        // the operators that have no level.
        string op = OperatorAt(code, j);
        if (op.Length == 0)
            return false;
        length = op.Length;
        return LevelOf(op, out level);
    }

    #endregion

    #region reading to the left

    /// <summary>
    /// On success, i ends on the character before the operand. On failure, i is restored and false
    /// is returned.
    /// </summary>
    private static bool ReadPrimaryLeft(string code, ref int i)
    {
        int original = i;
        // Steps over a postfix "++", "--" or '!' first, so "count++" is read back to "count".
        SkipPostfixLeft(code, ref i);

        while (i >= 0)
        {
            char c = code[i];
            // A closing bracket jumps to its match. What stands before the opening bracket then
            // decides whether the group is a call or indexer on a longer expression, or stands
            // alone.
            if (c == ')' || c == ']')
            {
                int open = BracketMatcher.FindOpen(code, i);
                if (open < 0)
                    break;
                i = open - 1;
                int k = SkipSpacesLeft(code, i);
                if (k < 0)
                    return true;
                char before = code[k];
                // Steps over the '?' of a null-conditional indexer "a?[0]".
                if (before == '?' && c == ']')
                {
                    i = k - 1;
                    k = SkipSpacesLeft(code, i);
                    if (k < 0)
                        return true;
                    before = code[k];
                }
                if (IsIdentifierPart(before))
                {
                    int wordEnd = k;
                    string word = ReadWordLeft(code, ref k);
                    // "while (x)" or "return (y)": the group stands alone and the keyword is not
                    // taken in.
                    if (StatementWords.Contains(word) || NonOperandWords.Contains(word))
                        return true;
                    i = wordEnd;
                    continue;
                }
                // Chained calls or indexers such as "f()()" or "a[1][2]", and generic calls such
                // as "F<int>()", keep going left.
                if (before == ')' || before == ']' || (before == '>' && c == ')'))
                {
                    i = k;
                    continue;
                }
                return true;
            }

            if (c == '>')
            {
                // A '>' must close a generic list whose '<' directly follows an identifier, as in
                // "List<int>". Anything else ends the operand.
                int open = FindGenericOpening(code, i);
                if (open < 1 || !IsIdentifierPart(code[open - 1]))
                    break;
                i = open - 1;
                continue;
            }

            if (c == '"' || c == '\'')
            {
                int open = LineScanner.LiteralStartIndex(code, i);
                if (open < 0)
                    break;
                // After a literal there is no continue, so the member-access check below still
                // applies, as in "\"a\".Length".
                i = open - 1;
            }
            else if (IsIdentifierPart(c))
            {
                int wordEnd = i;
                string word = ReadWordLeft(code, ref i);
                // A keyword is not taken in. i goes back to where the word ended.
                if (NonOperandWords.Contains(word))
                {
                    i = wordEnd;
                    break;
                }
                int k = SkipSpacesLeft(code, i);
                // Takes in a "new" before the type name, when white space separates them.
                if (k >= 2 && code.Substring(k - 2, 3) == "new" && (k < 3 || !IsIdentifierPart(code[k - 3])) && k < i)
                    i = k - 3;
                // A number such as "1.5" is read as "5", then '.' and the digit before it join it,
                // so the whole literal is read.
                if (char.IsDigit(word[0]))
                {
                    int dot = SkipSpacesLeft(code, i);
                    if (dot > 0 && code[dot] == '.' && char.IsDigit(code[dot - 1]))
                    {
                        i = dot - 1;
                        continue;
                    }
                }
            }
            else
                break;

            int m = SkipSpacesLeft(code, i);
            // A '.' that is not part of ".." makes the text to its left the qualifier. The '?' of
            // "?." is stepped over too.
            if (m >= 0 && code[m] == '.' && (m == 0 || code[m - 1] != '.'))
            {
                i = m - 1;
                int q = SkipSpacesLeft(code, i);
                if (q >= 0 && code[q] == '?')
                    i = q - 1;
                i = SkipSpacesLeft(code, i);
                continue;
            }
            // "->" and "::" join a qualifier the same way '.' does.
            if (m >= 1 && ((code[m] == '>' && code[m - 1] == '-') || (code[m] == ':' && code[m - 1] == ':')))
            {
                i = SkipSpacesLeft(code, m - 2);
                continue;
            }
            return true;
        }

        // After a break, the read counts only when something was consumed and the character after
        // i is not white space.
        if (i < original && i >= -1 && IsOperandEnd(code, i + 1))
            return true;
        i = original;
        return false;
    }

    private static bool IsOperandEnd(string code, int firstIndex)
        => firstIndex >= 0 && firstIndex < code.Length && !char.IsWhiteSpace(code[firstIndex]);

    private static void SkipPostfixLeft(string code, ref int i)
    {
        // Only a doubled sign or a '!' right after an identifier or closing bracket is postfix.
        // Otherwise i stays as it was.
        if (i >= 1 && (code[i] == '+' || code[i] == '-') && code[i - 1] == code[i])
        {
            int k = SkipSpacesLeft(code, i - 2);
            if (k >= 0 && (IsIdentifierPart(code[k]) || code[k] == ')' || code[k] == ']'))
                i = k;
        }
        else if (i >= 1 && code[i] == '!')
        {
            int k = SkipSpacesLeft(code, i - 1);
            if (k >= 0 && (IsIdentifierPart(code[k]) || code[k] == ')' || code[k] == ']'))
                i = k;
        }
    }

    /// <summary>
    /// Extends the operand leftwards over unary signs, "++"/"--" and casts, as long as each stands
    /// in a unary position.
    /// </summary>
    private static void ReadPrefixLeft(string code, ref int i)
    {
        while (i >= 0)
        {
            int k = SkipSpacesLeft(code, i);
            if (k < 0)
                return;
            char c = code[k];
            if (c == '!' || c == '~' || c == '-' || c == '+')
            {
                int opStart = k;
                if ((c == '+' || c == '-') && k >= 1 && code[k - 1] == c)
                    opStart = k - 1;
                // In "x -y" the '-' follows an operand, so it is binary. It is left for
                // ReadBinaryOperatorLeft.
                if (!IsUnaryPosition(code, opStart - 1))
                    return;
                i = opStart - 1;
            }
            else if (c == ')')
            {
                int open = BracketMatcher.FindOpen(code, k);
                // A closing parenthesis before the operand counts only when its group is a cast in
                // a unary position, as in "(int)x".
                if (open < 0 || !IsCastAt(code, open, out _) || !IsUnaryPosition(code, open - 1))
                    return;
                i = open - 1;
            }
            else
                return;
        }
    }

    /// <summary>
    /// A position is unary when nothing precedes it, a keyword precedes it, or the preceding
    /// character is anything but an identifier character, closing bracket or quote. Example: in "x
    /// = -y" the '-' follows '=', so it is unary.
    /// </summary>
    private static bool IsUnaryPosition(string code, int index)
    {
        int k = SkipSpacesLeft(code, index);
        if (k < 0)
            return true;
        char c = code[k];
        if (IsIdentifierPart(c))
        {
            string word = ReadWordLeft(code, ref k);
            return NonOperandWords.Contains(word);
        }
        return c != ')' && c != ']' && c != '"' && c != '\'';
    }

    private static bool ReadBinaryOperatorLeft(string code, int j, out int length, out Precedence level)
    {
        length = 0;
        level = Precedence.None;
        if (j < 0)
            return false;

        // Only "is" and "as" qualify among words. Any other word means no operator, so the operand
        // is complete.
        if (IsIdentifierPart(code[j]))
        {
            int k = j;
            string word = ReadWordLeft(code, ref k);
            if (word == "is" || word == "as")
            {
                length = word.Length;
                level = Precedence.Relational;
                return true;
            }
            return false;
        }

        // j is the operator's last character. Sizes 4 down to 1 are tried, and a slice counts only
        // when OperatorAt finds exactly it at its start. Example: in "a << b", with j at the
        // second '<', the 2-character slice "<<" is found, giving BitShifts.
        for (int size = Math.Min(4, j + 1); size > 0; size--)
        {
            string op = code.Substring(j - size + 1, size);
            if (OperatorAt(code, j - size + 1) == op)
            {
                length = size;
                // A '+' or '-' preceded by the same sign is not taken as a binary operator, which
                // ends the operand.
                if (op == "-" || op == "+")
                {
                    int before = SkipSpacesLeft(code, j - size);
                    if (before >= 0 && (code[before] == code[j]))
                        return false;
                }
                return LevelOf(op, out level);
            }
        }
        return false;
    }

    #endregion

    #region shared scanning

    /// <summary>
    /// Longer operators are listed before shorter ones, so OperatorAt's first match is the longest
    /// operator at that position.
    /// </summary>
    private static readonly string[] Operators =
    {
        ">>>=", "<<=", ">>=", "??=", ">>>", "&&", "||", "??", "==", "!=", "<=", ">=", "<<", ">>", "=>", "+=", "-=", "*=",
        "/=", "%=", "&=", "|=", "^=", "?.", "*", "/", "%", "+", "-", "<", ">", "&", "|", "^", "=", "?", ":"
    };

    private static string OperatorAt(string code, int index)
    {
        foreach (string op in Operators)
        {
            if (index + op.Length <= code.Length && string.CompareOrdinal(code, index, op, 0, op.Length) == 0)
                return op;
        }
        return "";
    }

    /// <summary>
    /// Only arithmetic, shift, relational, equality and bitwise operators get a level. Assignments,
    /// "&amp;&amp;", "||", "??", "=&gt;", "?", ':' and "?." give false, so they always end an
    /// operand in both directions.
    /// </summary>
    private static bool LevelOf(string op, out Precedence level)
    {
        switch (op)
        {
            case "*": case "/": case "%":
                level = Precedence.Multiplicative;
                return true;
            case "+": case "-":
                level = Precedence.Additive;
                return true;
            case "<<": case ">>": case ">>>":
                level = Precedence.BitShifts;
                return true;
            case "<": case ">": case "<=": case ">=":
                level = Precedence.Relational;
                return true;
            case "==": case "!=":
                level = Precedence.Equality;
                return true;
            case "&":
                level = Precedence.BitwiseAnd;
                return true;
            case "^":
                level = Precedence.BitwiseXor;
                return true;
            case "|":
                level = Precedence.BitwiseOr;
                return true;
            default:
                level = Precedence.None;
                return false;
        }
    }

    /// <summary>
    /// A parenthesized group is a cast when its non-empty contents look like a type name and what
    /// follows can start an operand: '(', a literal, a digit, a '!' or '~' not followed by '=', or
    /// an identifier other than is, as, and, or. Example: "(int)x" is a cast, while "(a) + b" and
    /// "(x) is T" are not.
    /// </summary>
    private static bool IsCastAt(string code, int open, out int close)
    {
        close = FindClosing(code, open, '(', ')');
        if (close < 0 || close == open + 1)
            return false;
        string inner = code.Substring(open + 1, close - open - 1).Trim();
        if (inner.Length == 0 || !IsIdentifierStart(inner[0]))
            return false;
        foreach (char c in inner)
        {
            if (!IsIdentifierPart(c) && c != '.' && c != '<' && c != '>' && c != ',' && c != '[' && c != ']' && c != '?' && c != ' ')
                return false;
        }
        int k = SkipSpacesRight(code, close + 1);
        if (k >= code.Length)
            return false;
        char next = code[k];
        if (next == '(' || next == '"' || next == '\'' || next == '@' || next == '$' || char.IsDigit(next))
            return true;
        if (next == '!' || next == '~')
            return k + 1 >= code.Length || code[k + 1] != '=';
        if (IsIdentifierStart(next))
        {
            string word = ReadWordRight(code, ref k);
            return word != "is" && word != "as" && word != "and" && word != "or";
        }
        return false;
    }

    /// <summary>
    /// From a '&lt;', finds the matching '&gt;' with only type-name characters between. It counts
    /// as a generic list only if the text ends after it, or the next character is one of
    /// "().,;]}?:[" or "==". Example: "F&lt;int&gt;(x)" qualifies, while "a &lt; b &gt; c" does
    /// not, because 'c' follows.
    /// </summary>
    private static bool IsGenericListAt(string code, int open, out int close)
    {
        close = -1;
        int depth = 0;
        for (int i = open; i < code.Length; i++)
        {
            char c = code[i];
            if (c == '<')
                depth++;
            else if (c == '>')
            {
                depth--;
                if (depth == 0)
                {
                    close = i;
                    break;
                }
            }
            else if (!IsIdentifierPart(c) && c != '.' && c != ',' && c != ' ' && c != '[' && c != ']' && c != '?' && c != '(' && c != ')')
                return false;
        }
        if (close < 0)
            return false;
        int k = SkipSpacesRight(code, close + 1);
        if (k >= code.Length)
            return true;
        return "().,;]}?:[".IndexOf(code[k]) > -1 || (code[k] == '=' && k + 1 < code.Length && code[k + 1] == '=');
    }

    /// <summary>
    /// Mirror of IsGenericListAt reading leftwards. It returns the index of the matching '&lt;', or
    /// -1 on any character a type name cannot contain.
    /// </summary>
    private static int FindGenericOpening(string code, int close)
    {
        int depth = 0;
        for (int i = close; i >= 0; i--)
        {
            char c = code[i];
            if (c == '>')
                depth++;
            else if (c == '<')
            {
                depth--;
                if (depth == 0)
                    return i;
            }
            else if (!IsIdentifierPart(c) && c != '.' && c != ',' && c != ' ' && c != '[' && c != ']' && c != '?' && c != '(' && c != ')')
                return -1;
        }
        return -1;
    }

    /// <summary>The index of the bracket that closes the one at the given index, skipping literals; -1 if none.</summary>
    internal static int FindClosing(string code, int open, char openChar, char closeChar)
    {
        // Only openChar and closeChar change the depth, and literals are skipped whole. An
        // unclosed literal or a bracket with no match gives -1.
        int depth = 0;
        for (int i = open; i < code.Length; i++)
        {
            char c = code[i];
            if (LineScanner.IsLiteralStart(code, i))
            {
                int end = LineScanner.ClosingDelimiterIndex(code, i);
                if (end < 0)
                    return -1;
                i = end;
            }
            else if (c == openChar)
                depth++;
            else if (c == closeChar)
            {
                depth--;
                if (depth == 0)
                    return i;
            }
        }
        return -1;
    }

    private static bool IsHexNumberBefore(string code, int i)
    {
        int j = i - 1;
        while (j >= 0 && char.IsLetterOrDigit(code[j]))
            j--;
        // Walks back over the letters and digits before the sign, then checks whether they begin
        // with "0x" or "0X".
        return j + 2 < code.Length && code[j + 1] == '0' && (code[j + 2] == 'x' || code[j + 2] == 'X');
    }

    private static string ReadWordRight(string code, ref int i)
    {
        int start = i;
        // A verbatim '@' is consumed, but it is trimmed from the returned word so keyword checks
        // see the bare name.
        if (i < code.Length && code[i] == '@')
            i++;
        while (i < code.Length && IsIdentifierPart(code[i]))
            i++;
        return code.Substring(start, i - start).TrimStart('@');
    }

    private static string ReadWordLeft(string code, ref int i)
    {
        int end = i;
        // Ends with i on the character before the word, and before its '@' if there is one.
        while (i >= 0 && IsIdentifierPart(code[i]))
            i--;
        if (i >= 0 && code[i] == '@')
            i--;
        return code.Substring(i + 1, end - i).TrimStart('@');
    }

    /// <summary>
    /// '@' can start an identifier, but it is not an identifier part, so it is never read in the
    /// middle of a word.
    /// </summary>
    private static bool IsIdentifierStart(char c)
        => char.IsLetter(c) || c == '_' || c == '@';

    private static bool IsIdentifierPart(char c)
        => char.IsLetterOrDigit(c) || c == '_';

    private static int SkipSpacesRight(string code, int i)
    {
        while (i < code.Length && char.IsWhiteSpace(code[i]))
            i++;
        return i;
    }

    private static int SkipSpacesLeft(string code, int i)
    {
        // Returns -1 when only white space lies to the left. An index at or past the end is
        // returned unchanged.
        while (i >= 0 && i < code.Length && char.IsWhiteSpace(code[i]))
            i--;
        return i;
    }

    #endregion
}
