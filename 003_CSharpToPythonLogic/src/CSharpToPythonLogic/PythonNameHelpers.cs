/// <summary>Name helpers of the Python issue solvers: the module of a type name, the expression before a '.', type name parts.</summary>
internal static class PythonNameHelpers
{
    /// <summary>The module (namespace) part of a qualified type name: "System.Text" for "System.Text.StringBuilder"; "" when unqualified.</summary>
    public static string GetPythonModule(string typeName)
    {
        string name = typeName.Trim();
        // Type arguments are cut first so the dots in "List<System.Int32>" are not taken as module
        // separators.
        int genericStart = name.IndexOf('<');
        if (genericStart > -1)
            name = name.Substring(0, genericStart);

        int lastDot = name.LastIndexOf('.');
        // A name whose only dot is at position 0 gets no module.
        return lastDot > 0 ? name.Substring(0, lastDot) : "";
    }

    /// <summary>
    /// The expression that ends just before position (usually the index of a '.'): a chain of identifiers, member
    /// accesses, calls, indexers, type arguments and string literals, with a leading "new"; "" when there is none.
    /// </summary>
    public static string GetPrecedingExpression(string line, int position, ExpressionScanOptions options)
    {
        // position is clamped to the line length, and the scan runs right to left from just before
        // it.
        int index = Math.Min(position, line.Length) - 1;

        while (index > -1 && char.IsWhiteSpace(line[index]))
            index--;

        int end = index;

        while (index > -1)
        {
            char c = line[index];

            if (c == ')' || c == ']' || c == '>')
            {
                // A closing bracket jumps to its opening partner, so "items[i].Name(x)" is taken
                // whole.
                index = BracketMatcher.FindOpen(line, index);
                if (index < 0)
                    return "";
                index--;
                continue;
            }
            else if (c == '"')
            {
                // A string literal is taken whole. A start that lies before the line means it is
                // unmatched, and no expression is returned.
                index = LineScanner.LiteralStartIndex(line, index) - 1;
                if (index < -1)
                    return "";
            }
            else if (char.IsLetterOrDigit(c) || c == '_' || c == '@')
            {
                while (index > -1 && (char.IsLetterOrDigit(line[index]) || line[index] == '_' || line[index] == '@'))
                    index--;
            }
            else
            {
                break;
            }

            int before = index;
            while (before > -1 && char.IsWhiteSpace(line[before]))
                before--;

            // The chain continues only through '.' or "?.", with whitespace allowed around it.
            // Anything else ends the expression.
            if (before > -1 && line[before] == '.')
            {
                index = before - 1;
                if (index > -1 && line[index] == '?')
                    index--;
                while (index > -1 && char.IsWhiteSpace(line[index]))
                    index--;
            }
            else
            {
                break;
            }
        }

        // end is negative when only whitespace precedes position.
        string expression = end < 0 ? "" : line.Substring(index + 1, end - index).Trim();

        int newStart = index;
        while (newStart > -1 && char.IsWhiteSpace(line[newStart]))
            newStart--;

        // "new" is added only as a whole word, so in "renew Foo" the 'e' before "new" blocks it.
        if (expression.Length > 0 && newStart >= 2 && string.CompareOrdinal(line, newStart - 2, "new", 0, 3) == 0
            && (newStart - 3 < 0 || !(char.IsLetterOrDigit(line[newStart - 3]) || line[newStart - 3] == '_')))
            expression = "new " + expression;

        return expression;
    }

    /// <summary>Splits "Dictionary&lt;string, int&gt;[]" into "Dictionary", "&lt;string, int&gt;" and "[]"; a nullable "int?" stays whole.</summary>
    public static void SplitTypeName(string typeName, out string name, out string genericSuffix, out string arraySuffix)
    {
        string text = typeName.Trim();
        int end = text.Length;

        while (end > 0)
        {
            // A '?' after ']' marks a nullable array and stays in the suffix: "int[]?[]" gives
            // arraySuffix "[]?[]", while "int?" stays whole.
            if (text[end - 1] == '?' && end > 1 && text[end - 2] == ']')
            {
                end--;
                continue;
            }

            int open = text[end - 1] == ']' ? BracketMatcher.FindOpen(text, end - 1) : -1;
            if (open < 0)
                break;
            end = open;
        }

        arraySuffix = text.Substring(end);
        text = text.Substring(0, end).TrimEnd();

        if (text.EndsWith('>'))
        {
            int open = BracketMatcher.FindOpen(text, text.Length - 1);
            // open > 0 keeps a text that is nothing but type arguments as the name.
            if (open > 0)
            {
                genericSuffix = text.Substring(open);
                name = text.Substring(0, open).TrimEnd();
                return;
            }
        }

        genericSuffix = "";
        name = text;
    }
}
