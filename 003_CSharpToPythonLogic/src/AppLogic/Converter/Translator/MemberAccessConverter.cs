/// <summary>
/// Member accesses on an expression of a known type that the type's members decide. A field or property that is
/// invoked holds a delegate, and the converted code calls delegates through their <c>invoke</c> method:
/// <c>shape.OnResize(size)</c> and <c>shape.OnResize.Invoke(size)</c> become <c>shape.OnResize.invoke(size)</c>.
/// </summary>
internal static class MemberAccessConverter
{
    /// <summary>Names that the collection interfaces have as properties and LINQ as extension methods ("list.Count(x =&gt; x &gt; 0)").</summary>
    private static readonly HashSet<string> ExtensionMethodNames = new HashSet<string>(StringComparer.Ordinal) { "Count", "LongCount" };

    /// <summary>
    /// Converts the access of a member of <paramref name="members"/> (the members of the type of the expression that
    /// stands from <paramref name="start"/> to <paramref name="end"/>, exclusive; <paramref name="accessText"/> is its
    /// text) right after the expression. <paramref name="member"/> is the member accessed there (null when there is none
    /// of the type's). True when the access was converted; <paramref name="end"/> then follows the converted access.
    /// </summary>
    public static bool TryConvert(ref string expression, IReadOnlyList<TypeMemberInfo> members, string accessText, ref int start, ref int end, out TypeMemberInfo member, ConversionState state)
    {
        member = null;

        // Only an access that begins with a dot right after the expression (whitespace skipped)
        // can belong to the type's members.
        if (members == null || end < 0 || end >= expression.Length || LineScanner.NextNonSpaceChar(expression, end) != '.')
            return false;

        int dotIndex = expression.IndexOf('.', end);
        string memberName = IdentifierScanning.IdentifierAt(expression, dotIndex + 1);
        if (memberName.Length == 0)
            return false;

        // The name is searched from the dot rather than taken at dotIndex + 1, so whitespace
        // between the dot and the name is allowed.
        int nameIndex = expression.IndexOf(memberName, dotIndex + 1, StringComparison.Ordinal);
        int afterName = nameIndex + memberName.Length;

        foreach (TypeMemberInfo candidate in members)
        {
            if (candidate.Name != memberName)
                continue;

            // A field or property wins over a method of the same name. Otherwise the first
            // candidate with that name is kept.
            if (member == null || (candidate.IsField || candidate.IsProperty))
                member = candidate;
        }

        // Count and LongCount called with arguments are LINQ extension methods, not delegate
        // invocations, so they are left alone.
        if (member == null || !(member.IsField || member.IsProperty) || ExtensionMethodNames.Contains(memberName))
            return false;

        char next = LineScanner.NextNonSpaceChar(expression, afterName);
        if (next == '(')
        {
            // ".invoke" goes right after the name, before any whitespace: "s.F (x)" becomes
            // "s.F.invoke (x)".
            expression = expression.Insert(afterName, ".invoke");
            int openParen = expression.IndexOf('(', afterName);
            int closeParen = BracketMatcher.FindClose(expression, openParen);
            // Without a matching close parenthesis, end falls just past the inserted ".invoke".
            end = closeParen > -1 ? closeParen + 1 : afterName + ".invoke".Length;
            return true;
        }

        if (next == '.' && LineScanner.OccursAt(expression, expression.IndexOf('.', afterName), ".Invoke", false, true))
        {
            int invokeIndex = expression.IndexOf(".Invoke", afterName, StringComparison.Ordinal);
            int afterInvoke = invokeIndex + ".Invoke".Length;
            // A longer identifier such as "InvokeAsync" is another member, so it is not converted.
            if (afterInvoke < expression.Length && IdentifierScanning.IsIdentifierChar(expression[afterInvoke]))
                return false;

            expression = expression.Substring(0, invokeIndex) + ".invoke" + expression.Substring(afterInvoke);
            // ".invoke" and ".Invoke" have the same length, so afterInvoke still points just past
            // the renamed method.
            int openParen = LineScanner.NextNonSpaceChar(expression, afterInvoke) == '(' ? expression.IndexOf('(', afterInvoke) : -1;
            int closeParen = openParen > -1 ? BracketMatcher.FindClose(expression, openParen) : -1;
            end = closeParen > -1 ? closeParen + 1 : afterInvoke;
            return true;
        }

        return false;
    }
}
