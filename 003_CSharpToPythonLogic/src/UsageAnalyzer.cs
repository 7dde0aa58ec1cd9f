/// <summary>
/// Tells how a member of a .NET type is used in a piece of code that starts with the member access ("obj.Name(...)",
/// "obj.Count &gt; 0"): as a field, a method with a given number of arguments, or a property; and whether the value is
/// compared, so that the member's type must support comparison.
/// </summary>
internal static class UsageAnalyzer
{
    /// <summary>
    /// "&lt;&lt;" and "&gt;&gt;" also start with "&lt;" and "&gt;"; StartsWithComparison rules them
    /// out.
    /// </summary>
    private static readonly string[] ComparisonOperators = { "==", "!=", "<=", ">=", "<", ">" };

    /// <summary>True if the member is read or written as a field (not called).</summary>
    public static bool IsFieldUsage(string code, out bool compareTypes)
    {
        string following = TextAfterMember(code);
        compareTypes = StartsWithComparison(following);
        // Anything other than a call after the member counts as a field use, including no text at
        // all.
        return !IsCall(following);
    }

    /// <summary>
    /// True if the member is called with a number of arguments that a method with <paramref name="parameterCount"/>
    /// parameters, <paramref name="requiredParameterCount"/> of them required (and a params array when
    /// <paramref name="hasParamsArray"/>), accepts.
    /// </summary>
    public static bool IsMethodUsage(string code, int parameterCount, int requiredParameterCount, bool hasParamsArray, out bool compareTypes)
    {
        compareTypes = false;
        string following = TextAfterMember(code);
        if (!IsCall(following))
            return false;

        int openParen = following.IndexOf('(');
        int closeParen = BracketMatcher.FindClose(following, openParen);
        // An unbalanced argument list is not taken as a method call.
        if (closeParen == -1)
            return false;

        string arguments = BracketMatcher.TrimmedContents(following, openParen, closeParen);
        // An empty list counts as 0 arguments. Otherwise commas outside literals split it: "a, b"
        // gives 2.
        int argumentCount = arguments.Length == 0 ? 0 : LineScanner.SplitOutsideLiterals(arguments, ',', false).Count;
        // Example: with 3 parameters, 1 of them required and no params array, 1 to 3 arguments
        // fit. A params array lifts the upper bound.
        if (argumentCount < requiredParameterCount || (argumentCount > parameterCount && !hasParamsArray))
            return false;

        // For a call, the comparison is looked for after the closing parenthesis, as in
        // "obj.Count() > 0".
        compareTypes = StartsWithComparison(following.Substring(closeParen + 1));
        return true;
    }

    /// <summary>True if the member, followed by <paramref name="followingText"/>, is used as a property (read, written or indexed, not called).</summary>
    public static bool IsPropertyUsage(string code, string followingText, out bool compareTypes)
    {
        // A non-empty followingText takes precedence over the text found after the member in code.
        string following = followingText.Length > 0 ? followingText : TextAfterMember(code);
        compareTypes = StartsWithComparison(following);
        return !IsCall(following);
    }

    /// <summary>The code after the member access that it starts with (the qualified name "obj.Name").</summary>
    private static string TextAfterMember(string code)
    {
        string member = IdentifierScanning.QualifiedIdentifierAt(code, 0);
        // With no identifier at the start, the whole code is treated as the text that follows.
        if (member.Length == 0)
            return code;

        // The name is located by its first ordinal occurrence in code.
        int start = code.IndexOf(member, StringComparison.Ordinal);
        return code.Substring(start + member.Length);
    }

    /// <summary>True if the text calls what precedes it: "(...)" or "&lt;T&gt;(...)".</summary>
    private static bool IsCall(string following)
    {
        string text = following.TrimStart();
        if (text.StartsWith('<'))
        {
            int closeAngle = BracketMatcher.FindTypeArgumentsClose(text, 0);
            // An unclosed '<' means the text is not a call.
            if (closeAngle == -1)
                return false;
            text = text.Substring(closeAngle + 1).TrimStart();
        }

        return text.StartsWith('(');
    }

    private static bool StartsWithComparison(string following)
    {
        string text = following.TrimStart();
        foreach (string comparison in ComparisonOperators)
        {
            if (text.StartsWith(comparison, StringComparison.Ordinal))
                return !(comparison == "<" && text.StartsWith("<<", StringComparison.Ordinal)) && !(comparison == ">" && text.StartsWith(">>", StringComparison.Ordinal));
        }

        return false;
    }
}
