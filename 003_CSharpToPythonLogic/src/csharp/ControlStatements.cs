/// <summary>Control statements of the line being converted: if, else if, for and while headers, for-loop parts, casts and labels.</summary>
internal static class ControlStatements
{
    private static readonly string[] DeclaringHeaders = { "foreach", "for", "using", "fixed", "catch" };

    /// <summary>Splits a for header into its initializers, condition and iterators.</summary>
    public static void SplitForHeader(string line, out string initializers, out string condition, out string iterators) => DataType.SplitForHeader(line, out initializers, out condition, out iterators);

    /// <summary>
    /// Whether the identifier at <paramref name="identifierIndex"/> names something local to a statement, which is never a member:
    /// a label (<c>goto name;</c>, <c>name:</c>) or a variable that a foreach, for, using, fixed or catch header declares.
    /// </summary>
    public static bool IsStatementLocal(string code, string identifier, int identifierIndex)
    {
        string before = code.Substring(0, identifierIndex).TrimEnd();
        // IdentifierBefore confirms goto stands as a whole word, so text like "nogoto" does not
        // count.
        if (before.EndsWith("goto", StringComparison.Ordinal) && IdentifierScanning.IdentifierBefore(before, -1) == "goto")
            return true;
        int afterIdentifier = identifierIndex + identifier.Length;
        // An identifier alone at the start, followed by ':', is a label; the alias qualifier "::"
        // is excluded.
        if (before.Length == 0 && LineScanner.NextNonSpaceChar(code, afterIdentifier) == ':' && !LineScanner.OccursAt(code, afterIdentifier, "::", true, true))
            return true;
        string trimmed = code.TrimStart();
        foreach (string header in DeclaringHeaders)
        {
            // Only a header the line starts with, followed by '(' after any spaces, is considered.
            if (!LineScanner.OccursAt(trimmed, 0, header, false, true) || LineScanner.NextNonSpaceChar(trimmed, header.Length) != '(')
                continue;
            int openParen = code.IndexOf('(');
            // The declaration ends at "in" for foreach and at '=' for for, using and fixed. For
            // catch it is the whole parenthesis.
            int end = header == "foreach" ? LineScanner.IndexOfWord(code, "in", openParen, true) : LineScanner.IndexOfToken(code, "=", openParen, true);
            if (header == "catch")
                end = BracketMatcher.FindClose(code, openParen);
            // An identifier outside the declaration part is not local, and no other header is
            // tried.
            if (end == -1 || identifierIndex > end || identifierIndex < openParen)
                return false;
            string declaration = code.Substring(openParen + 1, end - openParen - 1);
            // The identifier must come last after a type: in "for (int i = 0; ...)" i is local. In
            // "catch (Exception)" the only word is the type, so it is not.
            return IdentifierScanning.IdentifierBefore(declaration, -1) == identifier && TypeNameParser.ReadType(declaration.Trim(), 0) > 0 && declaration.Trim() != identifier;
        }
        return false;
    }

    /// <summary>Whether the line is an <c>if</c> header.</summary>
    public static bool IsIfHeader(string line) => IsHeader(line, "if");

    /// <summary>Whether the line is an <c>else if</c> header.</summary>
    public static bool IsElseIfHeader(string line) => IsHeader(line, "else if");

    /// <summary>Whether the line is a <c>for</c> header.</summary>
    public static bool IsForHeader(string line) => IsHeader(line, "for");

    /// <summary>
    /// Whether the line is a <c>while</c> header (<paramref name="isWhileHeader"/>) or the <c>} while (...);</c> that ends a do loop
    /// (<paramref name="isDoWhileTail"/>).
    /// </summary>
    public static bool IsWhileHeaderOrDoWhileTail(string line, out bool isWhileHeader, out bool isDoWhileTail)
    {
        string trimmed = line.Trim();
        // A tail like "} while (x);" is tested without its brace. It takes precedence, so a line
        // is never both a tail and a while header.
        isDoWhileTail = trimmed.StartsWith('}') && IsHeader(trimmed.Substring(1), "while");
        isWhileHeader = !isDoWhileTail && IsHeader(trimmed, "while");
        return isWhileHeader || isDoWhileTail;
    }

    /// <summary>
    /// Completes a target-typed <c>new()</c> in a field initializer with the declared type (<c>List&lt;int&gt; x = new();</c> gives
    /// <c>List&lt;int&gt; x = new List&lt;int&gt;();</c>); <paramref name="converted"/> tells whether the line changed.
    /// </summary>
    public static void CompleteTargetTypedNew(ref string line, out bool converted)
    {
        converted = false;
        int equalsIndex = LineScanner.IndexOfToken(line, "=", 0, true);
        if (equalsIndex == -1)
            return;
        int newIndex = LineScanner.IndexOfWord(line, "new", equalsIndex + 1, true);
        // Only whitespace may stand between '=' and new; "= a ?? new()" is left alone.
        if (newIndex == -1 || line.Substring(equalsIndex + 1, newIndex - equalsIndex - 1).Trim().Length > 0)
            return;
        int afterNew = newIndex + "new".Length;
        // Only a bare new() is completed; "new Foo()" has a type already.
        if (LineScanner.NextNonSpaceChar(line, afterNew) != '(')
            return;
        string declaration = line.Substring(0, equalsIndex).TrimEnd();
        string name = IdentifierScanning.IdentifierBefore(declaration, -1);
        string type = TypeNameParser.GetTrailingTypeName(declaration.Substring(0, declaration.Length - name.Length));
        // "var" gives no type, and array types ending in ']' are not completed.
        if (name.Length == 0 || type.Length == 0 || type == "var" || type.EndsWith(']'))
            return;
        // "x = new();" with type List<int> becomes "x = new List<int>();".
        line = line.Insert(afterNew, " " + type);
        converted = true;
    }

    /// <summary>
    /// Whether the '(' at <paramref name="openIndex"/> opens a cast; <paramref name="castEnd"/> is the index of its ')',
    /// <paramref name="castType"/> the type and <paramref name="castExpression"/> the operand (see <see cref="DataTypeParsing"/>).
    /// </summary>
    public static bool IsCast(ref string line, int openIndex, out int castEnd, out string castType, out string castExpression)
        => DataType.GetCastDataTypeIfAny(ref line, openIndex, out castEnd, out castType, out castExpression);

    private static bool IsHeader(string line, string keyword)
    {
        string trimmed = line.Trim();
        // A header is the keyword at the start, then '(' after any spaces; "else if" is matched as
        // written.
        return LineScanner.OccursAt(trimmed, 0, keyword, false, true) && LineScanner.NextNonSpaceChar(trimmed, keyword.Length) == '('
            && (keyword != "if" || !LineScanner.OccursAt(trimmed, 0, "else", false, true));
    }
}
