/// <summary>
/// Rewrites calls of .NET members into their Python equivalents within one line: instance methods and properties
/// (<c>list.Clear()</c> to <c>list.clear()</c>, <c>dict.Keys</c> to <c>dict.keys()</c>), static methods that become
/// built-in functions (<c>int.Parse(s)</c> to <c>int(s)</c>) or methods of their argument (<c>char.IsDigit(c)</c> to
/// <c>c.isdigit()</c>), conversions that Python does not need (<c>Convert.ToChar(x)</c> to <c>x</c>), dictionary
/// additions and indexer accessors. Literals are never touched.
/// </summary>
internal static class DotNetMemberCalls
{
    /// <summary>
    /// Rewrites the property <paramref name="property"/> read on the instance that ends at <paramref name="end"/>
    /// (".Values") as <paramref name="replacement"/> (".values()"); true if the line had it.
    /// </summary>
    public static bool ConvertPropertyRead(ref string line, int end, string property, string replacement)
    {
        int dot = MemberAccessAt(line, end);
        if (dot == -1 || !LineScanner.OccursAt(line, dot + 1, property, false, true))
            return false;

        int after = dot + 1 + property.Length;
        // A longer name (".ValuesCount") or a call (".Values(") is not this property.
        if (after < line.Length && (IdentifierScanning.IsIdentifierChar(line[after]) || LineScanner.NextNonSpaceChar(line, after) == '('))
            return false;

        // Only the name after the dot is replaced; the instance and the dot stay.
        line = line.ReplaceRange(dot + 1, property.Length, replacement);
        return true;
    }

    /// <summary>
    /// Renames the method <paramref name="method"/> called on the instance that ends at <paramref name="end"/> with
    /// <paramref name="argumentCount"/> arguments (".Clone()" to ".copy()"); true if the line had such a call.
    /// </summary>
    public static bool RenameInstanceMethodCall(ref string line, int end, string method, string replacement, int argumentCount)
    {
        int dot = MemberAccessAt(line, end);
        if (dot == -1 || !LineScanner.OccursAt(line, dot + 1, method + "(", false, true))
            return false;

        int openParen = dot + 1 + method.Length;
        // The argument count must match exactly, so overloads with other counts are left alone.
        // "()" counts as zero arguments.
        if (!TryGetArguments(line, openParen, out _, out List<string> arguments) || arguments.Count != argumentCount)
            return false;

        line = line.ReplaceRange(dot + 1, method.Length, replacement);
        return true;
    }

    /// <summary>
    /// Rewrites an indexer applied to the expression at <paramref name="start"/>..<paramref name="end"/> as calls of its
    /// accessor methods: "x[i]" becomes "x.get(i)", "x[i] = v" becomes "x.set(i, v)" and "x[i] += v" becomes
    /// "x.set(i, x.get(i) + v)" (with <paramref name="getter"/> "get" and <paramref name="setter"/> "set"). An assignment
    /// whose value is not on the line is left as it is.
    /// </summary>
    public static void ConvertIndexerToAccessorCalls(ref string line, int end, int start, string getter, string setter)
    {
        // An empty span, or one outside the line, leaves the line unchanged.
        if (start < 0 || end <= start || end > line.Length)
            return;

        int openBracket = end;
        // White space is allowed between the expression and its '['.
        while (openBracket < line.Length && char.IsWhiteSpace(line[openBracket]))
            openBracket++;
        if (openBracket >= line.Length || line[openBracket] != '[')
            return;

        int closeBracket = BracketMatcher.FindClose(line, openBracket);
        if (closeBracket == -1)
            return;

        string target = line.Substring(start, end - start).Trim();
        string index = BracketMatcher.TrimmedContents(line, openBracket, closeBracket);
        string getCall = target + "." + getter + "(" + index + ")";

        int operatorStart = closeBracket + 1;
        while (operatorStart < line.Length && char.IsWhiteSpace(line[operatorStart]))
            operatorStart++;

        // "==" and "=>" are not assignments, so "x[i] == v" becomes a get call.
        string assignmentOperator = AssignmentOperatorAt(line, operatorStart);
        if (assignmentOperator.Length > 0)
        {
            // The value is the rest of the line. Its ';' is stripped here and restored below.
            string value = line.Substring(operatorStart + assignmentOperator.Length).Trim().TrimEnd(';').TrimEnd();
            if (value.Length == 0)
                return;
            // A compound operator loses its '=': "x[i] -= a + b" becomes "x.set(i, x.get(i) - (a +
            // b))". The parentheses keep the precedence.
            if (assignmentOperator != "=")
                value = getCall + " " + assignmentOperator.Substring(0, assignmentOperator.Length - 1) + " " + Parenthesize(value);

            string statementEnd = line.TrimEnd().EndsWith(';') ? ";" : "";
            // Text before the target is kept. Everything after the operator has become the set
            // call's value.
            line = line.Substring(0, start) + target + "." + setter + "(" + index + ", " + value + ")" + statementEnd;
        }
        else
        {
            // A read keeps whatever follows the ']'.
            line = line.Substring(0, start) + getCall + line.Substring(closeBracket + 1);
        }
    }

    /// <summary>
    /// Rewrites the indexer applied at <paramref name="bracketIndex"/> to the operand that ends there ("super()[i]") as
    /// calls of its accessor methods, as <see cref="ConvertIndexerToAccessorCalls"/> does. The indexes are taken from the brackets as they stand,
    /// so their number, <paramref name="indexCount"/>, is not needed.
    /// </summary>
    public static void Convert(ref string line, int bracketIndex, int indexCount, string getter, string setter)
        => ConvertIndexerToAccessorCalls(ref line, bracketIndex, bracketIndex - LogicalOperands.TraverseLeft(line, bracketIndex, Precedence.None).Length, getter, setter);

    /// <summary>
    /// Renames the member reference <paramref name="name"/> at <paramref name="index"/> to the name the naming conventions
    /// give a structure member (<paramref name="structMemberName"/>) or, failing that, a class member
    /// (<paramref name="classMemberName"/>); an empty name means no such member.
    /// </summary>
    public static void RenameMemberReference(ref string code, string name, string structMemberName, string classMemberName, int index)
    {
        // Only a whole word matches, so "count" inside "counter" is left.
        if (name.Length == 0 || !IsWordAt(code, index, name))
            return;

        string newName = structMemberName.Length > 0 ? structMemberName : classMemberName;
        if (newName.Length == 0 || newName == name)
            return;

        code = code.ReplaceRange(index, name.Length, newName);
    }

    /// <summary>
    /// Rewrites each call of the static method <paramref name="method"/> with one argument as a call of the Python
    /// method <paramref name="pythonMethod"/> on that argument ("char.IsDigit(c)" to "c.isdigit()").
    /// </summary>
    public static void ConvertStaticCallToMethod(ref string line, string method, string pythonMethod)
    {
        int callIndex = -1;
        // Each search resumes one character after the previous call's start.
        while ((callIndex = FindCall(line, method, callIndex + 1, out int openParen)) > -1)
        {
            if (AppCore._g63)
                return;

            // Calls with another argument count are skipped, and the search continues past them.
            if (!TryGetArguments(line, openParen, out int closeParen, out List<string> arguments) || arguments.Count != 1)
                continue;

            // "char.IsDigit(a + b)" becomes "(a + b).isdigit()". A single operand stays bare.
            string replacement = Parenthesize(arguments[0].Trim()) + "." + pythonMethod + "()";
            line = line.ReplaceRange(callIndex, 1 + closeParen - callIndex, replacement);
            // The search resumes right after the replacement, so a call inside the argument is not
            // rewritten in this pass.
            callIndex += replacement.Length - 1;
        }
    }

    /// <summary>
    /// Rewrites each call of the static method <paramref name="method"/> with <paramref name="argumentCount"/> arguments as
    /// a call of the Python function <paramref name="function"/> ("Boolean.Parse(s)" to "bool(s)").
    /// </summary>
    public static void ConvertStaticCallToFunction(ref string line, string method, string function, int argumentCount)
    {
        int callIndex = -1;
        while ((callIndex = FindCall(line, method, callIndex + 1, out int openParen)) > -1)
        {
            if (AppCore._g63)
                return;

            if (!TryGetArguments(line, openParen, out _, out List<string> arguments) || arguments.Count != argumentCount)
                continue;

            // Only the name up to '(' is replaced; the arguments stay as they are.
            line = line.ReplaceRange(callIndex, openParen - callIndex, function);
        }
    }

    /// <summary>
    /// Rewrites the statement "name.Add(key, value)" (with <paramref name="method"/> "Add") as the Python dictionary
    /// assignment "name[key] = value"; true if the line was such a statement.
    /// </summary>
    public static bool ConvertAddToDictionaryAssignment(ref string line, string name, string method)
    {
        string call = name + "." + method + "(";
        string statement = line.Trim();
        // The statement must begin with the call, so "x = d.Add(k, v)" is not rewritten.
        if (!statement.StartsWith(call, StringComparison.Ordinal))
            return false;

        // The trimmed line starts with the call, so the first occurrence is the one just after the
        // indentation.
        int callIndex = line.IndexOf(call, StringComparison.Ordinal);
        int openParen = callIndex + call.Length - 1;
        if (!TryGetArguments(line, openParen, out int closeParen, out List<string> arguments) || arguments.Count != 2)
            return false;

        string rest = line.Substring(closeParen + 1).Trim();
        // Anything after the call except a ';' means the call is part of a larger expression.
        if (rest.Length > 0 && rest != ";")
            return false;

        // The indentation and a trailing ';' are kept.
        line = line.Substring(0, callIndex) + name + "[" + arguments[0].Trim() + "] = " + arguments[1].Trim() + rest;
        return true;
    }

    /// <summary>
    /// Replaces each call of <paramref name="method"/> with <paramref name="argumentCount"/> arguments by its first
    /// argument, a conversion Python does not need ("Convert.ToChar(x)" to "x"). With <paramref name="keepParentheses"/>,
    /// an argument that is not a single operand stays in parentheses so that the surrounding expression keeps its meaning.
    /// </summary>
    public static void ReplaceCallByArgument(ref string line, string method, int argumentCount, bool keepParentheses)
    {
        int callIndex = -1;
        while ((callIndex = FindCall(line, method, callIndex + 1, out int openParen)) > -1)
        {
            if (AppCore._g63)
                return;

            // A count of 0 has no first argument to keep.
            if (!TryGetArguments(line, openParen, out int closeParen, out List<string> arguments) || arguments.Count != argumentCount || argumentCount == 0)
                continue;

            string argument = arguments[0].Trim();
            // Without keepParentheses, "x + 1" is put in bare, even inside a larger expression.
            string replacement = keepParentheses ? Parenthesize(argument) : argument;
            line = line.ReplaceRange(callIndex, 1 + closeParen - callIndex, replacement);
            callIndex += replacement.Length - 1;
        }
    }

    /// <summary>Index of the '.' of a member access that follows the instance ending at end; -1 if none follows.</summary>
    private static int MemberAccessAt(string line, int end)
    {
        if (end < 0 || end >= line.Length)
            return -1;

        int dot = end;
        while (dot < line.Length && char.IsWhiteSpace(line[dot]))
            dot++;

        // A dot inside a string or char literal is not a member access.
        if (dot >= line.Length || line[dot] != '.' || LineScanner.IsInsideLiteral(line, dot))
            return -1;

        return dot;
    }

    /// <summary>Index of the next call of method (a whole word, outside literals) at or after startIndex, and its '('.</summary>
    private static int FindCall(string line, string method, int startIndex, out int openParen)
    {
        openParen = -1;
        int index = startIndex - 1;
        while ((index = LineScanner.IndexOfWord(line, method, index + 1, true)) > -1)
        {
            int afterName = index + method.Length;
            if (LineScanner.NextNonSpaceChar(line, afterName) == '(')
            {
                // The '(' is the first one after the name; NextNonSpaceChar has already shown that
                // only white space lies between.
                openParen = line.IndexOf('(', afterName);
                return index;
            }
        }

        return -1;
    }

    /// <summary>The arguments of the call whose '(' is at openParen (none for "()"), and its ')'.</summary>
    private static bool TryGetArguments(string line, int openParen, out int closeParen, out List<string> arguments)
    {
        arguments = new List<string>();
        closeParen = -1;
        if (openParen < 0 || openParen >= line.Length || line[openParen] != '(')
            return false;

        closeParen = BracketMatcher.FindClose(line, openParen);
        if (closeParen == -1)
            return false;

        string inner = BracketMatcher.TrimmedContents(line, openParen, closeParen);
        if (inner.Length > 0)
            arguments = LineScanner.SplitOutsideLiterals(inner, ',', false);

        return true;
    }

    private static bool IsWordAt(string text, int index, string word)
    {
        if (index < 0 || !LineScanner.OccursAt(text, index, word, false, true))
            return false;

        // A preceding identifier character ("myname") means this is not the word.
        if (index > 0 && IdentifierScanning.IsIdentifierChar(text[index - 1]))
            return false;

        int after = index + word.Length;
        return after >= text.Length || !IdentifierScanning.IsIdentifierChar(text[after]);
    }

    /// <summary>"=", or a compound assignment such as "+=", at index; "" for anything else ("==" and "=>" included).</summary>
    internal static string AssignmentOperatorAt(string line, int index)
    {
        if (index >= line.Length)
            return "";

        if (line[index] == '=')
            return index + 1 < line.Length && (line[index + 1] == '=' || line[index + 1] == '>') ? "" : "=";

        // Comparison operators such as "<=", ">=" and "!=" are not in this list, so they give "".
        foreach (string compound in new[] { "<<=", ">>=", "??=", "+=", "-=", "*=", "/=", "%=", "&=", "|=", "^=" })
        {
            if (string.CompareOrdinal(line, index, compound, 0, compound.Length) == 0)
                return compound;
        }

        return "";
    }

    /// <summary>The expression, in parentheses unless it is a single operand (a name, literal, call or indexer chain).</summary>
    private static string Parenthesize(string expression)
    {
        return IsSingleOperand(expression) ? expression : "(" + expression + ")";
    }

    private static bool IsSingleOperand(string expression)
    {
        // An empty expression counts as a single operand, so Parenthesize("") returns "".
        if (expression.Length == 0)
            return true;

        bool[] literal = LineScanner.LiteralMask(expression);
        int i = 0;
        while (i < expression.Length)
        {
            char c = expression[i];
            // Literal contents, identifier characters, dots and the literal prefixes @ " ' $
            // belong to the operand.
            if (literal[i] || IdentifierScanning.IsIdentifierChar(c) || c == '.' || c == '@' || c == '"' || c == '\'' || c == '$')
            {
                i++;
                continue;
            }

            if (c == '(' || c == '[')
            {
                // A leading '(' counts only if it closes at the very end: "(a)" is one operand,
                // "(a) + (b)" is not.
                if (i == 0 && c == '(' && BracketMatcher.FindClose(expression, 0) != expression.Length - 1)
                    return false;

                int close = BracketMatcher.FindClose(expression, i);
                if (close == -1)
                    return false;

                // Calls and indexers are skipped whole, so "f(a + b).c[i]" is one operand.
                i = close + 1;
                continue;
            }

            // Any operator or space outside brackets makes the expression compound.
            return false;
        }

        return true;
    }
}
