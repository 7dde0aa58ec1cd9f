/// <summary>Reads a delegate creation expression: <c>new EventHandler(OnClick)</c>, <c>new Func&lt;int, int&gt;(x =&gt; x * 2)</c>.</summary>
internal static class DelegateCreation
{
    /// <summary>
    /// Reads the delegate creation at <paramref name="newIndex"/> (the index of its "new").
    /// When its argument is a method, <paramref name="targetMethod"/> is that method as written ("OnClick",
    /// "this.OnClick", "handlers[0].Run"), and <paramref name="isMethodGroup"/> tells whether it is a plain (possibly
    /// qualified) method name rather than a member of a computed object. When its argument is a lambda,
    /// <paramref name="isLambda"/> is true, <paramref name="argumentsIndex"/> is the index where the lambda starts and
    /// <paramref name="bodyIndex"/> the index where its body starts (-1 if it has none before the closing parenthesis).
    /// <paramref name="delegateTypeName"/> is the delegate type with its type arguments. Where the text is no delegate
    /// creation, the names are "", the flags false and the indexes -1.
    /// </summary>
    public static void Parse(string expression, int newIndex, out string targetMethod, out bool isMethodGroup, out string delegateTypeName, out int argumentsIndex, out int bodyIndex, out bool isLambda)
    {
        targetMethod = "";
        isMethodGroup = false;
        delegateTypeName = "";
        argumentsIndex = -1;
        bodyIndex = -1;
        isLambda = false;

        if (newIndex < 0 || !LineScanner.OccursAt(expression, newIndex, "new", false, true))
            return;

        int typeStart = newIndex + "new".Length;
        string typeName = IdentifierScanning.QualifiedIdentifierAt(expression, typeStart);
        if (typeName.Length == 0)
            return;

        int position = expression.IndexOf(typeName, typeStart, StringComparison.Ordinal) + typeName.Length;
        string typeArguments = "";
        if (LineScanner.NextNonSpaceChar(expression, position) == '<')
        {
            int openAngle = expression.IndexOf('<', position);
            int closeAngle = BracketMatcher.FindTypeArgumentsClose(expression, openAngle);
            if (closeAngle == -1)
                return;
            typeArguments = expression.Substring(openAngle, 1 + closeAngle - openAngle);
            position = closeAngle + 1;
        }

        if (LineScanner.NextNonSpaceChar(expression, position) != '(')
            return;

        int openParen = expression.IndexOf('(', position);
        int closeParen = BracketMatcher.FindClose(expression, openParen);
        if (closeParen == -1)
            return;

        delegateTypeName = typeName + typeArguments;

        string argument = BracketMatcher.TrimmedContents(expression, openParen, closeParen);
        if (argument.Length == 0)
            return;

        argumentsIndex = openParen + 1;
        while (argumentsIndex < closeParen && char.IsWhiteSpace(expression[argumentsIndex]))
            argumentsIndex++;

        int arrowIndex = LineScanner.IndexOfToken(expression, "=>", argumentsIndex, true);
        if (arrowIndex > -1 && arrowIndex < closeParen && BracketMatcher.NestingDepth(expression, arrowIndex) == BracketMatcher.NestingDepth(expression, argumentsIndex))
        {
            isLambda = true;
            int bodyStart = arrowIndex + "=>".Length;
            while (bodyStart < closeParen && char.IsWhiteSpace(expression[bodyStart]))
                bodyStart++;
            bodyIndex = bodyStart < closeParen ? bodyStart : -1;
            return;
        }

        if (IdentifierScanning.IsIdentifierOrDottedName(argument))
        {
            targetMethod = argument;
            isMethodGroup = true;
            return;
        }

        string lastName = IdentifierScanning.IdentifierBefore(argument, -1);
        if (lastName.Length > 0 && argument.EndsWith(lastName, StringComparison.Ordinal) && IdentifierScanning.FollowsDot(argument, argument.Length - lastName.Length)
            && LogicalOperands.TraverseLeft(argument, argument.Length, Precedence.None).Trim() == argument)
        {
            targetMethod = argument;
        }
    }
}
