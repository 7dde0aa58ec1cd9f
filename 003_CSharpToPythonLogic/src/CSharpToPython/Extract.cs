using System.Text;

/// <summary>
/// Operands of operators in a line being converted, and statements extracted from a line (e.g. an increment taken out of
/// an expression) that are placed before or after it.
/// </summary>
internal static class Extract
{
    /// <summary>
    /// Words at which a condition read backwards stops. "in" stops it only after a loop target (see
    /// FollowsLoopTarget).
    /// </summary>
    private static readonly string[] ConditionBoundaryWords = { "return", "yield", "lambda", "if", "else", "throw", "case", "when", "in" };

    /// <summary>The operand that ends just before index (the operator), with the white space before the operator; "" if none.</summary>
    public static string Before(string text, int index, Precedence precedence) => LogicalOperands.TraverseLeft(text, index, precedence);

    /// <summary>
    /// The operand that begins just after index (the last character of the operator), with the white space after the operator; "" if none.
    /// After the keyword new it is the created type with its arguments and its initializer ("List&lt;int&gt; { 1, 2 }").
    /// </summary>
    public static string After(string text, int index, Precedence precedence)
    {
        // When only white space lies between "new" and index, the operand is read from just before
        // "new" so the initializer stays with the creation. For example, with index at the 'w' of
        // "new", typeOffset is 3 and cuts off "new".
        int newIndex = LineScanner.LastIndexOfWord(text, "new", index, true);
        int afterNew = newIndex + "new".Length;
        if (newIndex > -1 && afterNew <= index + 1 && string.IsNullOrWhiteSpace(text.Substring(afterNew, index + 1 - afterNew)))
        {
            string creation = LogicalOperands.TraverseRight(text, newIndex - 1, precedence);
            int typeOffset = index + 1 - newIndex;
            // A creation no longer than the "new" part falls back to the plain operand.
            if (creation.Length > typeOffset)
                return creation.Substring(typeOffset);
        }

        return LogicalOperands.TraverseRight(text, index, precedence);
    }

    /// <summary>
    /// The start of the operand that ends just before index. With wholeCondition, the operand is the whole condition of a
    /// conditional operator: it takes in every operator that binds tighter than '?' ("&amp;&amp;", "||", "??", "and", "or",
    /// "not", comparisons...) and stops at an assignment, a lambda arrow, an enclosing bracket, ',', ';', another '?' or ':',
    /// or a word such as return or else. Otherwise it is one primary operand. start is index when there is no operand.
    /// </summary>
    public static void StartOfOperand(string text, int index, bool wholeCondition, out int start)
    {
        index = Math.Min(index, text.Length);
        if (!wholeCondition)
        {
            start = index - LogicalOperands.TraverseLeft(text, index, Precedence.None).Length;
            return;
        }

        // Literal characters are taken in without any test, so a '?', ':' or ',' inside a string
        // doesn't end the condition.
        bool[] literal = LineScanner.LiteralMask(text);
        start = index;
        int i = index - 1;
        while (i >= 0)
        {
            char c = text[i];
            if (literal[i])
            {
                start = i--;
                continue;
            }

            if (char.IsWhiteSpace(c))
            {
                i--;
                continue;
            }

            // A closing bracket takes in its whole group, so "f(a, b)" stays in though its ','
            // would end the condition. An unmatched closer stops the scan.
            if (c == ')' || c == ']' || c == '}')
            {
                int open = BracketMatcher.FindOpen(text, i);
                if (open < 0)
                    break;
                start = open;
                i = open - 1;
                continue;
            }

            if (IdentifierScanning.IsIdentifierChar(c))
            {
                string word = IdentifierScanning.IdentifierBefore(text, i);
                if (word.Length > 0)
                {
                    // Boundary words end the scan and are not included. The "in" of "x in xs ? a :
                    // b" tests membership, so it stays in.
                    if (Array.IndexOf(ConditionBoundaryWords, word) > -1 && (word != "in" || FollowsLoopTarget(text, i - word.Length + 1)))
                        break;
                    start = i - word.Length + 1;
                    i = start - 1;
                    continue;
                }
            }
            else if (EndsCondition(text, i))
                break;

            // Any other character, such as '&', '|', '<', '!' or '+', joins the condition.
            start = i--;
        }
    }

    /// <summary>
    /// True when the word "in" at inIndex follows the target of a loop ("for x in", "foreach (var x in"), so that a
    /// collection follows it; any other "in" tests membership and belongs to its condition.
    /// </summary>
    private static bool FollowsLoopTarget(string text, int inIndex)
    {
        // The nearer of for and foreach is taken. Math.Max lets any match win over -1.
        int forIndex = Math.Max(LineScanner.LastIndexOfWord(text, "for", inIndex, true), LineScanner.LastIndexOfWord(text, "foreach", inIndex, true));
        if (forIndex < 0)
            return false;
        int targetStart = forIndex + IdentifierScanning.IdentifierAt(text, forIndex).Length;
        string target = text.Substring(targetStart, inIndex - targetStart);
        // The target must be non-empty, hold no other "in", and use only name, tuple and type
        // characters, as in " (var x " or " (a, b) ". An operator there means that in tests
        // membership.
        return target.Trim().Length > 0 && LineScanner.IndexOfWord(target, "in", 0, true) < 0 && target.All(c => char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || "_,.()[]<>?".IndexOf(c) > -1);
    }

    /// <summary>The local variable an operand names ("x", "this.x", "self.x" give "x"); "" when the operand is anything else.</summary>
    public static string VariableName(string operand)
    {
        string name = operand.Trim();
        if (StringExtensions.StartsWithOrdinal(name, "this."))
            name = name.Substring("this.".Length);
        else if (StringExtensions.StartsWithOrdinal(name, "self."))
            name = name.Substring("self.".Length);

        // A name that is still dotted after the prefix, such as "this.a.b", is not a local and
        // gives "".
        return IdentifierScanning.IsIdentifierOrDottedName(name) && name.IndexOf('.') == -1 ? name : "";
    }

    /// <summary>True if the whole text is one parenthesized group, e.g. "(a + b)" but not "(a) + (b)".</summary>
    public static bool IsWrapped(string text)
    {
        // The '(' at 0 must close at the last character. In "(a) + (b)" it closes at 2.
        return text.Length > 1 && text[0] == '(' && BracketMatcher.FindClose(text, 0) == text.Length - 1;
    }

    /// <summary>The text without the parentheses that enclose all of it, e.g. "((a + b))" gives "a + b".</summary>
    public static string Unwrap(string text)
    {
        string result = text.Trim();
        // Each round strips one layer and trims, so "( (a) )" unwraps completely.
        while (IsWrapped(result))
            result = result.Substring(1, result.Length - 2).Trim();

        return result;
    }

    /// <summary>True if the text is a numeric literal with an optional sign.</summary>
    public static bool IsNumeric(string text) => CSNumber.IsNumericType(text);

    /// <summary>Index of the first line at or after index that holds code (not blank, not a comment, not an ignored line); -1 if none.</summary>
    public static int NextCodeLine(List<string> lines, int index) => BlockFinder.NextCodeLineIndex(lines, index, false);

    /// <summary>Splits a type such as "List&lt;int&gt;[]" into its name ("List"), type arguments ("&lt;int&gt;") and array/nullable suffix ("[]").</summary>
    public static void SplitType(string type, out string typeName, out string typeArguments, out string arraySuffix)
    {
        string text = type.Trim();
        int suffixStart = text.Length;
        while (suffixStart > 0)
        {
            char c = text[suffixStart - 1];
            // The suffix is gathered right to left over '?', '*', spaces and bracket pairs, so
            // "int[,]?" gives the suffix "[,]?".
            if (c == '?' || c == '*' || char.IsWhiteSpace(c))
                suffixStart--;
            else if (c == ']')
            {
                int open = text.LastIndexOf('[', suffixStart - 1);
                if (open < 0)
                    break;
                suffixStart = open;
            }
            else
                break;
        }

        arraySuffix = text.Substring(suffixStart).Trim();
        string rest = text.Substring(0, suffixStart).TrimEnd();
        int openAngle = rest.EndsWith('>') ? BracketMatcher.FindTypeArgumentsOpen(rest, rest.Length - 1) : -1;
        // A '<' at index 0, or none at all, leaves the whole rest as the name.
        if (openAngle > 0)
        {
            typeArguments = rest.Substring(openAngle);
            typeName = rest.Substring(0, openAngle).TrimEnd();
        }
        else
        {
            typeArguments = "";
            typeName = rest;
        }
    }

    /// <summary>The kind of statement the line begins, which says where a statement extracted from it can go.</summary>
    public static BlockType DetectQualified(string line)
    {
        string text = line.Trim();
        // A line starting with '}' continues a block. "} while" closes a do loop, and anything
        // else, such as "} else", is a continuation.
        if (text.StartsWith('}'))
        {
            text = text.Substring(1).TrimStart();
            return StartsWithKeyword(text, "while") ? BlockType.DoWhileBlock : BlockType.OtherBlock;
        }

        if (StartsWithKeyword(text, "if"))
            return BlockType.IfBlock;
        if (StartsWithKeyword(text, "while"))
            return BlockType.WhileBlock;
        if (StartsWithKeyword(text, "for"))
            return BlockType.ForBlock;
        if (StartsWithKeyword(text, "foreach"))
            return BlockType.ForEachBlock;
        // The Python words match, elif and except are classified like their C# counterparts.
        if (StartsWithKeyword(text, "switch") || StartsWithKeyword(text, "match"))
            return BlockType.SwitchBlock;
        // using is a block only with a '(' after it. A directive or a using declaration gives
        // None.
        if (StartsWithKeyword(text, "using") && LineScanner.NextNonSpaceChar(text, "using".Length) == '(')
            return BlockType.UsingBlock;
        if (StartsWithKeyword(text, "lock"))
            return BlockType.LockBlock;
        if (StartsWithKeyword(text, "fixed"))
            return BlockType.FixedBlock;
        if (StartsWithKeyword(text, "else") || StartsWithKeyword(text, "elif") || StartsWithKeyword(text, "case") || StartsWithKeyword(text, "default")
            || StartsWithKeyword(text, "catch") || StartsWithKeyword(text, "except") || StartsWithKeyword(text, "finally") || StartsWithKeyword(text, "do")
            || StartsWithKeyword(text, "try") || text.StartsWith('{'))
            return BlockType.OtherBlock;

        return BlockType.None;
    }

    /// <summary>
    /// Places statement (already in the target form) before the line: appended to builder, the converted output that the
    /// line follows, or, when there is no builder or statements were already put in front of the line, into the line
    /// itself before its last physical line (inserted is then true). Before a "} while (...)" it goes at the end of the
    /// loop body. For a while or for header, loopStatement (if any) is also put at the end of the loop body in lines, so
    /// that it runs again before each later test of the condition. Nothing can go before an else, case, catch, finally or
    /// similar continuation (kind OtherBlock).
    /// </summary>
    public static void InsertStatementBefore(ref string line, BlockType kind, StringBuilder builder, string statement, List<string> lines, int lineIndex, out bool inserted, object context, string loopStatement, string variable)
    {
        inserted = false;
        if (kind == BlockType.OtherBlock || string.IsNullOrEmpty(statement))
            return;

        // lastLineStart is 0 for a single physical line. For several physical lines, the statement
        // goes before the last one.
        int lastLineStart = line.LastIndexOf('\n') + 1;
        string indentation = LineScanner.Indentation(line.Substring(lastLineStart));
        // Before "} while" the statement belongs inside the loop body, one unit deeper than the
        // '}'.
        if (kind == BlockType.DoWhileBlock)
            indentation += LineScanner.IndentUnit;

        // Once statements sit inside the line, later ones must go there too. Appended to builder,
        // they would come before the earlier ones.
        if (builder == null || lastLineStart > 0)
        {
            line = line.Insert(lastLineStart, indentation + statement.TrimStart() + "\r\n");
            inserted = true;
        }
        else
            builder.Append("\r\n" + indentation + statement.TrimStart());

        // Only a braced body gets the repeated statement, because its closing line is found from
        // its '{'.
        if ((kind == BlockType.WhileBlock || kind == BlockType.ForBlock) && !string.IsNullOrEmpty(loopStatement) && lines != null)
        {
            int openLine = BodyOpenLine(line, lines, lineIndex);
            int closeLine = openLine > -1 ? BlockFinder.GetBlockEndIndex(lines, openLine) : -1;
            if (closeLine > -1)
                lines.Insert(closeLine, LineScanner.Indentation(lines[closeLine]) + LineScanner.IndentUnit + loopStatement.TrimStart());
        }
    }

    /// <summary>
    /// Places statement (a source statement, converted later) after the line in lines. With intoBody, a statement taken
    /// from a block header (if, while, for, foreach, using, lock, fixed) goes first in the block's body, after the header
    /// has been evaluated. Without lines, it is appended to the line itself and inserted becomes true. Nothing can go after
    /// a "} while (...)", a switch header or a continuation such as else or case (the statement is then not placed).
    /// </summary>
    public static void InsertStatementAfter(ref string line, BlockType kind, List<string> lines, int lineIndex, string statement, ref bool inserted, bool intoBody)
    {
        // Nothing is placed after a "} while" footer, a switch header or a continuation, and
        // inserted is left unchanged.
        if (kind == BlockType.DoWhileBlock || kind == BlockType.SwitchBlock || kind == BlockType.OtherBlock || string.IsNullOrEmpty(statement))
            return;

        string indentation = LineScanner.Indentation(line.Substring(line.LastIndexOf('\n') + 1));
        // Without a usable line list, the statement is appended at the indentation of the line's
        // last physical line.
        if (lines == null || lineIndex < 0 || lineIndex >= lines.Count)
        {
            line = line + "\r\n" + indentation + statement.TrimStart();
            inserted = true;
            return;
        }

        if (intoBody && kind != BlockType.None)
        {
            int openLine = BodyOpenLine(line, lines, lineIndex);
            if (openLine > -1)
            {
                // openLine + 1 is the first body line. The statement is indented one unit deeper
                // than the '{' line.
                lines.Insert(openLine + 1, LineScanner.Indentation(lines[openLine]) + LineScanner.IndentUnit + statement.TrimStart());
                return;
            }
        }

        // Without intoBody or a braced body, the statement goes on the next line at the line's own
        // indentation.
        lines.Insert(lineIndex + 1, indentation + statement.TrimStart());
    }

    private static bool StartsWithKeyword(string text, string keyword)
    {
        // The keyword must be followed by a non-identifier character, so "format" doesn't match
        // for.
        return StringExtensions.StartsWithOrdinal(text, keyword) && (text.Length == keyword.Length || !IdentifierScanning.IsIdentifierChar(text[keyword.Length]));
    }

    /// <summary>True if the character at i (not part of an identifier) ends the condition of a conditional operator read backwards.</summary>
    private static bool EndsCondition(string text, int i)
    {
        char c = text[i];
        char next = i + 1 < text.Length ? text[i + 1] : '\0';
        char previous = i > 0 ? text[i - 1] : '\0';
        switch (c)
        {
            case '(':
            case '[':
            case '{':
            case ',':
            case ';':
                return true;
            case '?':
                // A '?' ends the condition unless it is part of "??", "?." or "?[". So "a ?? b"
                // stays in.
                return next != '?' && next != '.' && next != '[' && previous != '?';
            case ':':
                // A ':' ends it, but "::" does not.
                return next != ':' && previous != ':';
            case '>':
                // A '>' ends it only as part of the arrow "=>".
                return previous == '=';
            case '=':
                // An '=' is an assignment boundary, except within "==", "=>", "<=", ">=" and "!=".
                // ">>=" is a compound assignment and does end it.
                if (next == '=' || next == '>')
                    return false;
                if (previous == '=' || previous == '!' || previous == '<')
                    return false;
                if (previous == '>')
                    return i > 1 && text[i - 2] == '>';
                return true;
            default:
                return false;
        }
    }

    /// <summary>The index of the line holding the '{' that opens the body of the block header at lineIndex (line is its current text); -1 if the body is not braced.</summary>
    private static int BodyOpenLine(string line, List<string> lines, int lineIndex)
    {
        if (lines == null || lineIndex < 0 || lineIndex >= lines.Count)
            return -1;

        // A '{' on the header's own line opens the body there. Otherwise the following lines are
        // looked at.
        if (LineScanner.IndexOf(line, '{', 0) > -1)
            return lineIndex;

        return BlockFinder.NextLineStartsBlock(line, lines, lineIndex, out int blockStart) ? blockStart : -1;
    }
}
