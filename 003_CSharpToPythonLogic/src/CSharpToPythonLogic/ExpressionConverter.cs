using System.Text;

/// <summary>
/// The C# operators that the final pass still finds in a line and that Python writes otherwise: null-coalescing
/// (<c>a ?? b</c>, <c>a ??= b</c>), null-conditional access (<c>a?.b</c>, <c>a?[i]</c>), index from end and ranges
/// (<c>s[^1]</c>, <c>s[1..^1]</c>), spreads in collection expressions (<c>[.. a, b]</c>), the unsigned right shift,
/// <c>nameof</c>, <c>checked</c> and <c>unchecked</c>.
/// </summary>
internal static class ExpressionConverter
{
    /// <summary>The prefix of the temporaries that hold a left operand with calls in it, which must be evaluated once.</summary>
    private const string TemporaryPrefix = "_nc";

    /// <summary>Converts the operators of the line (a code line without its comment).</summary>
    public static void ConvertOperators(ref string line)
    {
        // One counter serves both the coalescing and the null-conditional passes, so every
        // temporary on a line gets its own name (_nc1, _nc2, ...).
        int temporaryCount = 0;
        // This runs before ConvertCoalescing, while the whole "??=" is still in the line;
        // otherwise the "??" search could meet its first two characters.
        ConvertCoalescingAssignment(ref line);
        ConvertCoalescing(ref line, ref temporaryCount);
        ConvertNullConditionals(ref line, ref temporaryCount);
        // This runs after the null-conditional pass, so the plain indexers that pass writes for
        // "a?[i]" are converted too.
        ConvertBrackets(ref line);
        ConvertNameOf(ref line);
        ConvertCheckedExpressions(ref line, "checked");
        ConvertCheckedExpressions(ref line, "unchecked");

        if (line.IndexOf(">>>", StringComparison.Ordinal) > -1)
        {
            // Python has no ">>>" operator, so it is written as ">>". The compound form is
            // replaced first, while it is still whole.
            line = LineScanner.ReplaceOutsideLiterals(line, ">>>=", ">>=", true, true);
            line = LineScanner.ReplaceOutsideLiterals(line, ">>>", ">>", true, true);
        }
    }

    /// <summary>"x ??= value" becomes "x = x if x is not None else value".</summary>
    private static void ConvertCoalescingAssignment(ref string line)
    {
        // Only the first "??=" is taken, and everything before it on the line is the target.
        int operatorIndex = LineScanner.IndexOfToken(line, "??=", 0, true);
        if (operatorIndex == -1)
            return;

        string indentation = LineScanner.Indentation(line);
        string target = line.Substring(0, operatorIndex).Trim();
        string value = line.Substring(operatorIndex + "??=".Length).Trim().TrimEnd(';').TrimEnd();
        // The target appears three times in the output, so it must be an operand that can be
        // evaluated more than once. On failure the line is left unchanged and a note is recorded.
        if (!IsSimpleOperand(target) || value.Length == 0)
        {
            ConversionNotes.Add(IssueID.CoalesceOperator);
            return;
        }

        // For example, "    x ??= 5;" becomes "    x = x if x is not None else 5": the indentation
        // is kept and the semicolon dropped.
        line = indentation + target + " = " + target + " if " + target + " is not None else " + value;
    }

    /// <summary>
    /// "a ?? b" becomes "(a if a is not None else b)"; a left operand with calls in it is evaluated once, into a
    /// temporary: "(_nc1 if (_nc1 := f()) is not None else b)".
    /// </summary>
    private static void ConvertCoalescing(ref string line, ref int temporaryCount)
    {
        int operatorIndex = -1;
        // After a replacement the search resumes one character past its start, so the text just
        // written is scanned again.
        while ((operatorIndex = LineScanner.IndexOfToken(line, "??", operatorIndex + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            string left = LogicalOperands.TraverseLeft(line, operatorIndex, Precedence.BitwiseOr);
            string right = LogicalOperands.TraverseRight(line, operatorIndex + 1, Precedence.BitwiseOr);
            string leftOperand = left.Trim();
            string rightOperand = right.Trim();
            // If either operand is missing, the line is left unchanged and the search moves on
            // past this operator.
            if (leftOperand.Length == 0 || rightOperand.Length == 0)
            {
                ConversionNotes.Add(IssueID.CoalesceOperator);
                continue;
            }

            // The untrimmed operands are used here so that start and end cover their surrounding
            // spaces exactly.
            int start = operatorIndex - left.Length;
            int end = operatorIndex + "??".Length + right.Length;
            string replacement;
            if (IsSimpleOperand(leftOperand))
                replacement = "(" + leftOperand + " if " + leftOperand + " is not None else " + rightOperand + ")";
            else
            {
                // A left operand with a call is bound once with ":=". This keeps the call from
                // running twice.
                string temporary = TemporaryPrefix + (++temporaryCount).ToString();
                replacement = "(" + temporary + " if (" + temporary + " := " + leftOperand + ") is not None else " + rightOperand + ")";
            }
            line = line.Substring(0, start) + replacement + line.Substring(end);
            operatorIndex = start;
        }
    }

    /// <summary>
    /// "a?.b.c()" becomes "(None if a is None else a.b.c())", "a?[i]" becomes "(None if a is None else a[i])"; a left
    /// operand with calls in it is evaluated once, into a temporary: "(None if (_nc1 := f()) is None else _nc1.b)".
    /// </summary>
    private static void ConvertNullConditionals(ref string line, ref int temporaryCount)
    {
        int questionIndex = -1;
        while ((questionIndex = LineScanner.IndexOf(line, '?', questionIndex + 1)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            // Only "?." and "?[" are null-conditional. The "?" of a conditional operator or a
            // nullable type is skipped.
            if (questionIndex + 1 >= line.Length || (line[questionIndex + 1] != '.' && line[questionIndex + 1] != '['))
                continue;

            // An empty "?[]" is a type suffix such as "int?[]", not an index access.
            if (line[questionIndex + 1] == '[' && BracketMatcher.TrimmedContents(line, questionIndex + 1).Length == 0)
                continue;

            string left = LogicalOperands.TraverseLeft(line, questionIndex, Precedence.None);
            string operand = left.Trim();
            if (operand.Length == 0)
                continue;

            int chainStart = questionIndex + 1;
            int chainEnd = ReadAccessChain(line, chainStart);
            // If nothing follows that forms an access (for example "?." before a non-identifier),
            // the "?" is left as it is.
            if (chainEnd == chainStart)
                continue;

            int start = questionIndex - left.Length;
            // Any later "?." in the chain is kept inside the replacement. It is converted when the
            // search resumes at start.
            string chain = line.Substring(chainStart, chainEnd - chainStart);
            string replacement;
            if (IsSimpleOperand(operand))
                replacement = "(None if " + operand + " is None else " + operand + chain + ")";
            else
            {
                string temporary = TemporaryPrefix + (++temporaryCount).ToString();
                replacement = "(None if (" + temporary + " := " + operand + ") is None else " + temporary + chain + ")";
            }
            line = line.Substring(0, start) + replacement + line.Substring(chainEnd);
            questionIndex = start;
        }
    }

    /// <summary>The end of the member accesses, calls and indexers (null-conditional ones included) that start at the index.</summary>
    private static int ReadAccessChain(string line, int index)
    {
        int i = index;
        while (i < line.Length)
        {
            char c = line[i];
            if (c == '?' && i + 1 < line.Length && (line[i + 1] == '.' || line[i + 1] == '['))
            {
                // Only the "?" is skipped here; the "." or "[" after it is read on the next pass
                // of the loop.
                i++;
                continue;
            }

            // A "." not followed by an identifier start (for example "..") ends the chain.
            if (c == '.' && i + 1 < line.Length && IdentifierScanning.IsIdentifierStart(line[i + 1]))
            {
                i += 1 + IdentifierScanning.IdentifierAt(line, i + 1).Length;
                continue;
            }

            if (c == '(' || c == '[')
            {
                int close = BracketMatcher.FindClose(line, i);
                // An unmatched bracket ends the chain just before it.
                if (close == -1)
                    break;
                i = close + 1;
                continue;
            }

            break;
        }
        return i;
    }

    /// <summary>Index from end and ranges in indexers ("[^1]" is "[-1]", "[1..^2]" is "[1:-2]"); spreads in collection expressions ("[.. a]" is "[*a]").</summary>
    private static void ConvertBrackets(ref string line)
    {
        // This is a quick exit when the line has no bracket, or has neither "^" nor "..".
        if (line.IndexOf('[') == -1 || (line.IndexOf('^') == -1 && line.IndexOf("..", StringComparison.Ordinal) == -1))
            return;

        int openIndex = line.Length;
        // Brackets are visited from the last opening one backwards. Inner brackets are handled
        // before the ones enclosing them, and rewriting text after openIndex never moves the
        // indexes still to be visited.
        while ((openIndex = LineScanner.LastIndexOfWord(line, '[', openIndex - 1)) > -1)
        {
            int closeIndex = BracketMatcher.FindClose(line, openIndex);
            if (closeIndex > -1)
            {
                string content = line.Substring(openIndex + 1, closeIndex - openIndex - 1);
                char previous = LineScanner.PreviousNonSpaceChar(line, openIndex - 1);
                // The character before "[" decides what it is. After a name, ")", "]" or a closing
                // quote it is an indexer; otherwise it is a collection expression.
                bool isIndexer = IdentifierScanning.IsIdentifierChar(previous) || previous == ')' || previous == ']' || previous == '"' || previous == '\'';
                string converted = isIndexer ? ConvertIndex(content) : ConvertSpreads(content);
                if (converted != content)
                    line = line.Substring(0, openIndex + 1) + converted + line.Substring(closeIndex);
            }

            // This stops at the start of the line rather than searching again from -1.
            if (openIndex == 0)
                break;
        }
    }

    private static string ConvertIndex(string content)
    {
        int rangeIndex = LineScanner.IndexOfToken(content, "..", 0, true);
        // Only a ".." at nesting depth 0 is this bracket's range; a range in a nested bracket is
        // handled when that bracket is visited.
        if (rangeIndex > -1 && BracketMatcher.NestingDepth(content, rangeIndex) == 0)
        {
            // For example, "1..^2" gives "1:-2", "..^1" gives ":-1", "2.." gives "2:" and "1..^0"
            // gives "1:".
            string low = FromEnd(content.Substring(0, rangeIndex).Trim(), false);
            string high = FromEnd(content.Substring(rangeIndex + "..".Length).Trim(), true);
            return low + ":" + high;
        }

        string index = content.Trim();
        // Only a single index is converted; "[^1, 0]" is left unchanged.
        if (index.StartsWith('^') && LineScanner.SplitOutsideLiterals(index, ',', false).Count == 1)
            return FromEnd(index, false);
        return content;
    }

    /// <summary>"^n" as a Python index from the end ("-n"); "^0" as the end of a range is "" (Python has no index for it otherwise).</summary>
    private static string FromEnd(string index, bool isRangeEnd)
    {
        if (!index.StartsWith('^'))
            return index;

        string operand = index.Substring(1).Trim();
        if (operand == "0")
        {
            if (isRangeEnd)
                return "";
            // "^0" as a single index has no Python equivalent, so it is noted and left unchanged.
            ConversionNotes.Add(IssueID.IndexOperator);
            return index;
        }
        // "^i" gives "-i" and "^2" gives "-2". Any other operand is wrapped in parentheses so that
        // the minus applies to all of it.
        return IdentifierScanning.IsIdentifierOrDottedName(operand) || int.TryParse(operand, out _) ? "-" + operand : "-(" + operand + ")";
    }

    private static string ConvertSpreads(string content)
    {
        if (content.IndexOf("..", StringComparison.Ordinal) == -1)
            return content;

        List<string> elements = LineScanner.SplitOutsideLiterals(content, ',', false);
        bool changed = false;
        for (int i = 0; i < elements.Count; i++)
        {
            string element = elements[i].Trim();
            if (element.StartsWith("..", StringComparison.Ordinal))
            {
                // "..a" gives "*a", for example "[.. a, b]" gives "[*a, b]".
                elements[i] = "*" + element.Substring(2).Trim();
                changed = true;
            }
            else
                elements[i] = element;
        }
        // Unchanged content is returned as it was, so the caller skips the rewrite. Changed
        // content is rejoined with ", ".
        return changed ? string.Join(", ", elements) : content;
    }

    /// <summary>"nameof(a.b.Count)" becomes "\"Count\"".</summary>
    private static void ConvertNameOf(ref string line)
    {
        int index = -1;
        while ((index = LineScanner.IndexOfWord(line, "nameof", index + 1, true)) > -1)
        {
            int openParen = index + "nameof".Length;
            while (openParen < line.Length && char.IsWhiteSpace(line[openParen]))
                openParen++;
            // A "nameof" without "(" after it is an ordinary identifier and is left alone.
            if (openParen >= line.Length || line[openParen] != '(')
                continue;

            int closeParen = BracketMatcher.FindClose(line, openParen);
            // An unmatched parenthesis stops the pass, leaving the rest of the line unchanged.
            if (closeParen == -1)
                return;

            // Type arguments are dropped and the last identifier is kept: "nameof(List<int>)"
            // gives "List" and "nameof(a.b.Count)" gives "Count".
            TypeNameParser.SplitGenericType(BracketMatcher.TrimmedContents(line, openParen, closeParen), out string name, out _);
            string simpleName = IdentifierScanning.IdentifierBefore(name, -1);
            if (simpleName.Length == 0)
                continue;

            // A verbatim "@" is removed, so "nameof(@class)" gives "\"class\"".
            line = line.Substring(0, index) + "\"" + simpleName.TrimStart('@') + "\"" + line.Substring(closeParen + 1);
        }
    }

    /// <summary>"checked(a * b)" becomes "(a * b)": Python integers do not overflow.</summary>
    private static void ConvertCheckedExpressions(ref string line, string keyword)
    {
        int index = -1;
        while ((index = LineScanner.IndexOfWord(line, keyword, index + 1, true)) > -1)
        {
            // A "checked" that is not followed by "(" (for example a "checked { }" block) is left
            // alone.
            if (LineScanner.NextNonSpaceChar(line, index + keyword.Length) != '(')
                continue;

            int openParen = line.IndexOf('(', index + keyword.Length);
            // Only the keyword is removed. The parentheses stay, so grouping is unchanged.
            line = line.Substring(0, index) + line.Substring(openParen);
        }
    }

    /// <summary>An operand that can be evaluated twice: names, member accesses and indexers without calls.</summary>
    private static bool IsSimpleOperand(string operand)
    {
        // Any "(" means a call or a cast, which must not be evaluated twice.
        if (operand.Length == 0 || operand.IndexOf('(') > -1)
            return false;

        foreach (char c in operand)
        {
            // Operators, spaces and quotes also make an operand not simple, so for example "a + b"
            // goes through a temporary.
            if (!IdentifierScanning.IsIdentifierChar(c) && c != '.' && c != '[' && c != ']')
                return false;
        }

        return true;
    }
}
