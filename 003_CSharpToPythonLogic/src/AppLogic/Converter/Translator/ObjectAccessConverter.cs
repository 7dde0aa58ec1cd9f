/// <summary>
/// The members of System.Object called on an expression of type object, made Python: <c>o.ToString()</c> is
/// <c>str(o)</c>, <c>o.GetHashCode()</c> is <c>hash(o)</c>, <c>o.GetType()</c> is <c>type(o)</c> and
/// <c>o.Equals(other)</c> is <c>o == other</c> (<c>!o.Equals(other)</c> is <c>o != other</c>).
/// </summary>
internal static class ObjectAccessConverter
{
    /// <summary>
    /// Converts the call that follows the expression that stands from <paramref name="start"/> to <paramref name="end"/>
    /// (exclusive; <paramref name="accessText"/> is its text as the conversion of the expression began). Afterwards the
    /// two indexes enclose the converted expression; nothing changes when no System.Object member is called there.
    /// </summary>
    public static void Convert(ref string expression, string accessText, ref int start, ref int end)
    {
        // Only a member access right after the expression can call a System.Object member.
        if (end >= expression.Length || LineScanner.NextNonSpaceChar(expression, end) != '.')
            return;

        int dotIndex = expression.IndexOf('.', end);
        string memberName = IdentifierScanning.IdentifierAt(expression, dotIndex + 1);
        int nameIndex = memberName.Length == 0 ? -1 : expression.IndexOf(memberName, dotIndex + 1, StringComparison.Ordinal);
        if (nameIndex == -1 || LineScanner.NextNonSpaceChar(expression, nameIndex + memberName.Length) != '(')
            return;

        int openParen = expression.IndexOf('(', nameIndex + memberName.Length);
        int closeParen = BracketMatcher.FindClose(expression, openParen);
        // A call without a matching close parenthesis is left unchanged.
        if (closeParen == -1)
            return;

        string argument = BracketMatcher.TrimmedContents(expression, openParen, closeParen);
        string instance = start >= 0 && start < end ? expression.Substring(start, end - start).Trim() : "";
        // When the range is empty, the text the expression had when its conversion began stands in
        // for it.
        if (instance.Length == 0)
            instance = accessText.Trim();
        if (instance.Length == 0)
            return;
        int replaceStart = start;
        string replacement;

        switch (memberName)
        {
            // Only the parameterless overloads map to str, hash and type; ToString("N") stays.
            case "ToString" when argument.Length == 0:
                replacement = "str(" + instance + ")";
                break;

            case "GetHashCode" when argument.Length == 0:
                replacement = "hash(" + instance + ")";
                break;

            case "GetType" when argument.Length == 0:
                replacement = "type(" + instance + ")";
                break;

            // Only Equals with exactly one argument becomes a comparison.
            case "Equals" when argument.Length > 0 && LineScanner.SplitOutsideLiterals(argument, ',', false).Count == 1:
                string comparison = " == ";
                // A '!' before the instance is replaced along with it: "!o.Equals(p)" becomes "o
                // != p".
                if (start > 0 && LineScanner.EndsAt(expression, start - 1, '!', true))
                {
                    replaceStart = expression.LastIndexOf('!', start - 1);
                    comparison = " != ";
                }
                replacement = instance + comparison + argument;
                // A member access after the call needs parentheses: "o.Equals(p).X" becomes "(o ==
                // p).X".
                if (LineScanner.NextNonSpaceChar(expression, closeParen + 1) == '.')
                    replacement = "(" + replacement + ")";
                break;

            default:
                return;
        }

        expression = expression.Substring(0, replaceStart) + replacement + expression.Substring(closeParen + 1);
        start = replaceStart;
        // start and end now enclose the replacement, so later steps work on the converted text.
        end = replaceStart + replacement.Length;
    }
}
