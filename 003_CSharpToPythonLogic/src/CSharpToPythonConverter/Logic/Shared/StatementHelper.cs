namespace CSharpToPythonLogic;

/// <summary>
/// The parts of a statement that the general converter takes apart: the branches of a conditional operator, the operators
/// beside a parenthesized expression and the operands beyond them, a call's argument list and a type's parts.
/// </summary>
internal static class StatementHelper
{
    /// <summary>The operators read beside an expression, longest first.</summary>
    private static readonly string[] Operators =
    {
        "<<=", ">>=", "??=", "==", "!=", "<=", ">=", "&&", "||", "??", "+=", "-=", "*=", "/=", "%=", "&=", "|=", "^=", "<<", ">>",
        "=", "+", "-", "*", "/", "%", "<", ">", "&", "|", "^", ",", "?", ":"
    };

    public static bool IsNullLiteral(string text)
    {
        string value = text.Trim();
        // Both the C# null and Python's None count, so text already converted to Python still
        // matches.
        return value == "null" || value == PythonKeywords.None;
    }

    /// <summary>Whether the line declares local variables ("int x = 1;").</summary>
    public static bool IsDeclarationStatement(string line) => global::DeclarationParsing.IsVariableDeclaration(line, out _);

    public static void SplitTypeName(string type, out string typeName, out string typeArguments, out string arraySuffix) => global::Extract.SplitType(type, out typeName, out typeArguments, out arraySuffix);

    /// <summary>The operand that begins just after <paramref name="index"/>, as the scan reads it.</summary>
    public static string GetTextAfter(string statement, int index, ScanType scanType) => global::LogicalOperands.TraverseRight(statement, index, (global::Precedence)(int)scanType);

    /// <summary>The operand that ends just before <paramref name="index"/>, as the scan reads it.</summary>
    public static string GetTextBefore(string statement, int index, ScanType scanType) => global::LogicalOperands.TraverseLeft(statement, index, (global::Precedence)(int)scanType);

    /// <summary>
    /// Splits a conditional expression ("c ? a : b", at the top level of the statement) into its branches: the one taken when
    /// the condition holds, with its index, and the other one, with its index.
    /// </summary>
    public static bool TrySplitConditional(string statement, out int whenTrueIndex, out string whenTrue, out int whenFalseIndex, out string whenFalse)
    {
        whenTrueIndex = -1;
        whenTrue = "";
        whenFalseIndex = -1;
        whenFalse = "";

        int questionIndex = -1;
        while ((questionIndex = LineScanner.IndexOf(statement, '?', questionIndex + 1)) > -1)
        {
            // Only a '?' at nesting depth 0 can start the split; one inside brackets belongs to a
            // nested expression.
            if (global::BracketMatcher.NestingDepth(statement, questionIndex) > 0)
                continue;

            int colonIndex = global::ConvertToDestinationLanguage.ConditionalColonIndex(statement, questionIndex);
            // A '?' for which no conditional ':' is found is passed over, and the search goes on.
            if (colonIndex == -1)
                continue;

            whenTrueIndex = SkipSpaces(statement, questionIndex + 1);
            whenTrue = statement.Substring(whenTrueIndex, colonIndex - whenTrueIndex).TrimEnd();
            whenFalseIndex = SkipSpaces(statement, colonIndex + 1);
            // The false branch runs to the end with any trailing ';' removed. "x = c ? a : b;"
            // gives "a" at 8 and "b" at 12.
            whenFalse = statement.Substring(whenFalseIndex).TrimEnd().TrimEnd(';').TrimEnd();
            // The first top-level '?' with a ':' decides. An empty branch makes the result false
            // without trying a later '?', though the indexes are still set.
            return whenTrue.Length > 0 && whenFalse.Length > 0;
        }

        return false;
    }

    /// <summary>
    /// The operator that follows the expression ending at <paramref name="index"/> ("" if none); <paramref name="isComma"/>
    /// tells whether it is the ',' that separates arguments.
    /// </summary>
    public static string GetOperatorAfter(string statement, int index, out bool isComma)
    {
        string found = "";
        int start = SkipSpaces(statement, index + 1);
        // Longest operators come first, so "<<=" is not read as "<".
        foreach (string op in Operators)
        {
            if (LineScanner.OccursAt(statement, start, op, false, true) && !LineScanner.IsInsideLiteral(statement, start))
            {
                found = op;
                break;
            }
        }

        // "=>" is a lambda arrow, not an assignment, so it yields "".
        if (found == "=" && start + 1 < statement.Length && statement[start + 1] == '>')
            found = "";

        isComma = found == ",";
        return found;
    }

    /// <summary>The operator that precedes the expression starting at <paramref name="index"/>; "" if none.</summary>
    public static string GetOperatorBefore(string statement, int index)
    {
        int end = index - 1;
        while (end >= 0 && char.IsWhiteSpace(statement[end]))
            end--;

        // When nothing stands before index, or the character lies in a literal, there is no
        // operator.
        if (end < 0 || LineScanner.IsInsideLiteral(statement, end))
            return "";

        foreach (string op in Operators)
        {
            if (LineScanner.EndsAt(statement, end, op, false, true))
            {
                // A '>' preceded by '=' closes a "=>" arrow and is not an operator.
                if (op == ">" && end > 0 && statement[end - 1] == '=')
                    return "";
                return op;
            }
        }

        return "";
    }

    /// <summary>
    /// The index of the '(' of the call of <paramref name="key"/> at <paramref name="keyIndex"/>, directly or of one of its
    /// members ("Convert.ToInt32("), after any type arguments; <paramref name="memberName"/> is that member's name ("" for a
    /// direct call). -1 if the key is not called there.
    /// </summary>
    public static int FindOpenParenthesis(string statement, int keyIndex, string key, out string memberName)
    {
        memberName = "";
        int nameIndex = keyIndex;
        string name = key;
        int afterKey = keyIndex + key.Length;
        if (LineScanner.NextNonSpaceChar(statement, afterKey) == '.')
        {
            int dot = statement.IndexOf('.', afterKey);
            memberName = global::IdentifierScanning.IdentifierAt(statement, dot + 1);
            if (memberName.Length == 0)
                return -1;

            // The member is searched from just after the dot, where IdentifierAt read it.
            nameIndex = statement.IndexOf(memberName, dot + 1, StringComparison.Ordinal);
            name = memberName;
        }

        return global::LineExpressions.CallArgumentsOpen(statement, nameIndex, name, out _);
    }

    private static int SkipSpaces(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
            index++;

        return index;
    }
}
