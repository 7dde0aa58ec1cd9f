/// <summary>
/// The operand inside an access expression that carries the same value as the whole expression: the expression cast in
/// <c>(Foo)x</c>, the left side of <c>x as Foo</c>, the operand of the null-forgiving <c>x!</c>, each possibly in
/// parentheses. Its own member accesses are converted before those of the whole expression.
/// </summary>
internal static class NestedAccess
{
    /// <summary>
    /// Finds that operand in the expression text from <paramref name="start"/> to <paramref name="end"/> (exclusive);
    /// <paramref name="innerStart"/> and <paramref name="innerLast"/> are the indexes of its first and last characters.
    /// False when the access has no such operand.
    /// </summary>
    public static bool TryFind(string expression, int start, int end, out int innerStart, out int innerLast)
    {
        innerStart = -1;
        innerLast = -1;

        // Fewer than two characters can hold neither an operator and an operand nor a cast.
        if (start < 0 || end > expression.Length || end - start < 2)
            return false;

        int first = start;
        int last = end - 1;
        Trim(expression, ref first, ref last);

        // Parentheses that enclose the whole access are stripped, so "((Foo)x)" is examined as
        // "(Foo)x".
        while (first < last && expression[first] == '(' && BracketMatcher.FindClose(expression, first) == last)
        {
            first++;
            last--;
            Trim(expression, ref first, ref last);
        }

        if (first >= last)
            return false;

        int operandFirst = -1;
        int operandLast = -1;

        if (expression[first] == '(')
        {
            int closeParen = BracketMatcher.FindClose(expression, first);
            // A cast needs a type name in the parentheses and something after them (closeParen <
            // last).
            if (closeParen > first && closeParen < last && TypeNameParser.IsTypeName(expression.Substring(first + 1, closeParen - first - 1)))
            {
                operandFirst = closeParen + 1;
                operandLast = last;
            }
        }

        if (operandFirst == -1)
        {
            string text = expression.Substring(first, 1 + last - first);
            int asIndex = LineScanner.IndexOfWord(text, "as", 0, true);
            // "as" must follow some text and stand outside brackets, and a type name must follow
            // it.
            if (asIndex > 0 && BracketMatcher.NestingDepth(text, asIndex) == 0 && TypeNameParser.IsTypeName(text.Substring(asIndex + "as".Length)))
            {
                operandFirst = first;
                operandLast = first + asIndex - 1;
            }
            else if (expression[last] == '!' && (last + 1 >= expression.Length || expression[last + 1] != '='))
            {
                operandFirst = first;
                operandLast = last - 1;
            }
        }

        if (operandFirst == -1)
            return false;

        Trim(expression, ref operandFirst, ref operandLast);
        // An operand that covers the whole access is not nested inside it.
        if (operandFirst > operandLast || (operandFirst <= start && operandLast >= end - 1))
            return false;

        innerStart = operandFirst;
        innerLast = operandLast;
        return true;
    }

    /// <summary>
    /// When the range is all whitespace, first ends past last.
    /// </summary>
    private static void Trim(string expression, ref int first, ref int last)
    {
        while (first <= last && char.IsWhiteSpace(expression[first]))
            first++;
        while (last >= first && char.IsWhiteSpace(expression[last]))
            last--;
    }
}
