/// <summary>
/// Splits a member access expression ("a.b.Get&lt;T&gt;(x)[0]") into its owner ("a.b"), its member name ("Get"), the
/// member's type arguments, its argument list and the index that follows it, and checks calls against parameter counts.
/// Brackets, type-argument lists and literals are skipped.
/// </summary>
internal static class MemberAccessParser
{
    /// <summary>The parts of a member access expression.</summary>
    internal sealed class MemberAccess
    {
        public string Expression = "";
        public string Owner = "";
        public string MemberName = "";
        public string TypeArguments = "";

        /// <summary>The text inside the parentheses of the call that directly follows the member name; null when there is no call.</summary>
        public string CallArguments;

        /// <summary>The text inside the last square brackets after the member; null when the access isn't indexed.</summary>
        public string IndexArguments;

        public bool HasOwner => Owner.Length > 0;
        public bool IsInvoked => CallArguments != null;
        public bool IsIndexed => IndexArguments != null;

        /// <summary>False when the brackets after the member don't match.</summary>
        public bool IsWellFormed = true;
    }

    /// <summary>
    /// Splits the expression into member name and owner. The expression is trimmed and loses a leading "this.";
    /// isInvoked tells a call of the member ("Get(x)").
    /// </summary>
    public static void SplitMemberAccess(ref string expr, out string memberName, out string ownerExpr, out bool hasOwner, out bool isInvoked)
    {
        MemberAccess access = Parse(expr);
        expr = access.Expression;
        memberName = access.MemberName;
        ownerExpr = access.Owner;
        hasOwner = access.HasOwner;
        isInvoked = access.IsInvoked;
    }

    /// <summary>
    /// Whether the expression uses an indexer: an index after the member ("items[0]"), or a call of the member's
    /// get accessor ("items.get(0)").
    /// </summary>
    public static bool MatchesIndexerArguments(string expr, string memberName, out bool isIndexed)
    {
        MemberAccess access = Parse(expr);
        isIndexed = access.IsIndexed;
        if (access.IsIndexed)
        {
            // An empty index such as "items[]" does not count as an indexer use.
            return access.IndexArguments.Trim().Length > 0;
        }
        // A call counts only when it calls this member with at least one argument: "items.get(0)"
        // is a use, "items.get()" is not.
        return access.IsInvoked && access.MemberName == memberName && CountArguments(access.CallArguments) > 0;
    }

    /// <summary>
    /// Whether the call in the expression passes a number of arguments that a member with the given parameters accepts.
    /// An access without a call (a property or a method group) matches.
    /// </summary>
    public static bool MatchesArguments(string expr, int parameterCount, int requiredParameterCount, bool hasParamArray, out bool isIndexed)
    {
        MemberAccess access = Parse(expr);
        isIndexed = access.IsIndexed;
        if (!access.IsWellFormed)
        {
            return false;
        }
        if (!access.IsInvoked)
        {
            return true;
        }
        int count = CountArguments(access.CallArguments);
        // With parameterCount 3 and requiredParameterCount 1, 1 to 3 arguments fit. A params array
        // removes the upper bound.
        return count >= requiredParameterCount && (hasParamArray || count <= parameterCount);
    }

    /// <summary>Tells whether the member in the expression is indexed; false when its brackets don't match.</summary>
    public static bool CheckIndexing(string expr, out bool isIndexed)
    {
        MemberAccess access = Parse(expr);
        isIndexed = access.IsIndexed;
        return access.IsWellFormed;
    }

    /// <summary>The number of top-level arguments in an argument list; 0 for an empty one.</summary>
    internal static int CountArguments(string arguments)
    {
        // Null and blank both count as no arguments. Without this check, splitting "" would return
        // one empty part.
        if (arguments == null || arguments.Trim().Length == 0)
        {
            return 0;
        }
        // Commas inside nested brackets don't split, so "f(a, b), c" has 2 arguments.
        return BracketMatcher.SplitTopLevel(arguments, ',').Count;
    }

    /// <summary>Splits a member access expression into its parts.</summary>
    internal static MemberAccess Parse(string expr)
    {
        var access = new MemberAccess();
        // A null expression is read as "". A trailing ';' is dropped, so "a.b();" parses like
        // "a.b()".
        string text = (expr ?? "").Trim().TrimEnd(';').TrimEnd();
        // Only a leading "this." is removed. "base." stays part of the owner.
        if (text.StartsWith("this.", StringComparison.Ordinal))
        {
            text = text.Substring("this.".Length).TrimStart();
        }
        access.Expression = text;

        // the calls and indexes after the member name, read from the end
        var groups = new List<KeyValuePair<char, string>>();
        int end = text.Length;
        // Trailing bracket groups are read right to left. "Get<T>(x)[0]" yields "(x)" and "[0]".
        while (end > 0 && (text[end - 1] == ')' || text[end - 1] == ']'))
        {
            int open = BracketMatcher.FindOpen(text, end - 1);
            // An unmatched closing bracket marks the access malformed and leaves the other parts
            // empty.
            if (open < 0)
            {
                access.IsWellFormed = false;
                return access;
            }
            int before = open - 1;
            while (before >= 0 && char.IsWhiteSpace(text[before]))
            {
                before--;
            }
            // A group at the very start, as in "(a)", is not a call or an index, so it stays in
            // the head.
            if (before < 0)
            {
                break;
            }
            char previous = text[before];
            // A '(' that is not directly after a name, '>', ')' or ']' is grouping, not a call. In
            // "a + (b)", the "(b)" stays in the head. '[' groups have no such check.
            if (text[end - 1] == ')' && !(IsIdentifierChar(previous) || previous == '>' || previous == ')' || previous == ']'))
            {
                break;
            }
            // Inserting at 0 keeps the groups in source order. The stored text excludes both
            // brackets.
            groups.Insert(0, new KeyValuePair<char, string>(text[open], text.Substring(open + 1, end - open - 2)));
            end = before + 1;
        }
        if (groups.Count > 0)
        {
            // Arguments are taken only from the first group, and an index only from the last.
            // "a.b(x)[0]" gives both; "a.b[0](x)" gives neither.
            if (groups[0].Key == '(')
            {
                access.CallArguments = groups[0].Value;
            }
            if (groups[groups.Count - 1].Key == '[')
            {
                access.IndexArguments = groups[groups.Count - 1].Value;
            }
        }

        string head = text.Substring(0, end).TrimEnd();
        if (head.EndsWith('>'))
        {
            int open = BracketMatcher.FindOpen(head, head.Length - 1);
            // The '<' must have text before it. "Get<T>" gives TypeArguments "<T>" and head "Get".
            if (open > 0)
            {
                access.TypeArguments = head.Substring(open);
                head = head.Substring(0, open).TrimEnd();
            }
        }

        // The last top-level dot splits the access, so "a.b(c.d).e" has owner "a.b(c.d)" and
        // member "e".
        int dot = LastTopLevelDot(head);
        if (dot < 0)
        {
            // Without a dot there is no owner. A head that is not an identifier leaves MemberName
            // "".
            access.MemberName = IsIdentifier(head) ? head : "";
            return access;
        }
        string member = head.Substring(dot + 1).Trim();
        string owner = head.Substring(0, dot).TrimEnd();
        // "a?.b" gives owner "a".
        if (owner.EndsWith('?'))
        {
            owner = owner.Substring(0, owner.Length - 1).TrimEnd();
        }
        access.MemberName = IsIdentifier(member) ? member : "";
        access.Owner = owner;
        return access;
    }

    /// <summary>The index of the last '.' that is outside brackets and literals and not part of a number; -1 if none.</summary>
    internal static int LastTopLevelDot(string text)
    {
        bool[] literal = LineScanner.LiteralMask(text);
        int depth = 0;
        int result = -1;
        for (int i = 0; i < text.Length; i++)
        {
            // Dots inside literals are skipped.
            if (literal[i])
            {
                continue;
            }
            char c = text[i];
            if (c == '(' || c == '[' || c == '{')
            {
                depth++;
            }
            else if (c == ')' || c == ']' || c == '}')
            {
                depth--;
            }
            else if (c == '<')
            {
                // A closed type-argument list is skipped whole, so the dot in "List<A.B>" is not
                // counted. A '<' with no match is scanned on.
                int close = BracketMatcher.FindClose(text, i);
                if (close > i)
                {
                    i = close;
                }
            }
            else if (c == '.' && depth == 0 && !(i > 0 && char.IsDigit(text[i - 1]) && i + 1 < text.Length && char.IsDigit(text[i + 1])))
            {
                result = i;
            }
        }
        return result;
    }

    private static bool IsIdentifier(string text)
    {
        // One leading '@' is allowed. An empty name or a name starting with a digit is rejected.
        string name = text.StartsWith('@') ? text.Substring(1) : text;
        if (name.Length == 0 || char.IsDigit(name[0]))
        {
            return false;
        }
        foreach (char c in name)
        {
            if (!IsIdentifierChar(c))
            {
                return false;
            }
        }
        return true;
    }

    private static bool IsIdentifierChar(char c) => char.IsLetterOrDigit(c) || c == '_';
}
