/// <summary>
/// Splitting of type expressions (name, type arguments, array suffix) and searches within expressions.
/// </summary>
internal static class ExpressionHelpers
{
    /// <summary>Removes every type argument list from a type name: "A&lt;int&gt;.B&lt;T&gt;" gives "A.B".</summary>
    public static string RemoveTypeArguments(string name)
    {
        // A name without "<" has no type arguments to remove.
        if (name.IndexOf('<') < 0)
            return name;

        var result = new System.Text.StringBuilder(name.Length);
        int depth = 0;
        foreach (char c in name)
        {
            if (c == '<')
                depth++;
            else if (c == '>')
            {
                // A ">" without a matching "<" is dropped, and depth never goes below 0.
                if (depth > 0)
                    depth--;
            }
            else if (depth == 0)
                result.Append(c);
        }
        // Spaces that came before a "<" are trimmed: "A <int>" gives "A".
        return result.ToString().Trim();
    }

    /// <summary>
    /// Splits a type expression such as "Dictionary&lt;string, int&gt;[]" into its name ("Dictionary"), its type
    /// argument list with its angle brackets ("&lt;string, int&gt;") and its suffix ("[]", "?", "*"...).
    /// </summary>
    public static void SplitTypeExpression(string text, out string name, out string typeArguments, out string suffix)
    {
        text = text.Trim();
        int suffixStart = text.Length;
        int depth = 0;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '<')
                depth++;
            else if (c == '>')
                depth--;
            else if (depth == 0 && (c == '[' || c == '?' || c == '*'))
            {
                suffixStart = i;
                break;
            }
        }

        string head = text.Substring(0, suffixStart).TrimEnd();
        // Spaces are removed from the suffix: "[ , ]" gives "[,]".
        suffix = text.Substring(suffixStart).Replace(" ", "");
        typeArguments = "";
        name = head;
        if (head.EndsWith('>'))
        {
            depth = 0;
            // The scan runs backwards to the "<" that matches the last ">": "A<B>.C<D>" gives the
            // name "A<B>.C" and the arguments "<D>".
            for (int i = head.Length - 1; i >= 0; i--)
            {
                if (head[i] == '>')
                    depth++;
                else if (head[i] == '<' && --depth == 0)
                {
                    typeArguments = head.Substring(i);
                    name = head.Substring(0, i).TrimEnd();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The index of the first call of the given method (a name, or "owner.name") at or after the start index, outside
    /// string and character literals, with its argument list (or a type argument list) following; -1 if none.
    /// </summary>
    public static int FindInvocation(string expression, int startIndex, string methodName)
    {
        int index = startIndex - 1;
        while ((index = LineScanner.IndexOfWord(expression, methodName, index + 1, true)) > -1)
        {
            int next = index + methodName.Length;
            while (next < expression.Length && char.IsWhiteSpace(expression[next]))
                next++;
            // A generic call "Foo<int>(" also counts as an invocation.
            if (next < expression.Length && expression[next] == '<')
            {
                int close = LogicalOperands.FindClosing(expression, next, '<', '>');
                // With no matching ">", next stays on the "<", so the name is not taken as an
                // invocation.
                if (close > -1)
                {
                    next = close + 1;
                    while (next < expression.Length && char.IsWhiteSpace(expression[next]))
                        next++;
                }
            }
            if (next < expression.Length && expression[next] == '(')
                return index;
        }
        return -1;
    }

    /// <summary>The operand that begins after the given index (-1: at the start of the expression).</summary>
    public static string GetLeadingOperand(string expression, int position, Precedence precedence)
        => LogicalOperands.TraverseRight(expression, position, precedence);
}
