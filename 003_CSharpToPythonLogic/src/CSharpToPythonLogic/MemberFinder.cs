/// <summary>
/// Finds, in a line of code, the calls and accesses of a declared member: unqualified or through this/base or its
/// type (or through a given qualifier), as a declaration or as a use, checked against the member's parameters.
/// </summary>
internal static class MemberFinder
{
    /// <summary>
    /// Words that can directly precede an expression. A name after them is a use, not a declaration
    /// with that word as its type: "return Count" is a use, "int Count" is a declaration.
    /// </summary>
    private static readonly HashSet<string> KeywordsBeforeExpression = new HashSet<string>
    {
        "return", "await", "throw", "yield", "in", "case", "else", "do", "is", "as", "when", "not", "and", "or", "ref", "out"
    };

    /// <summary>
    /// Finds the first call of the method at or after <paramref name="index"/> (or, with <paramref name="searchBackward"/>,
    /// the last one before it). name is the matched text, [startIndex, endIndex) the call up to its closing parenthesis,
    /// typeArguments the call's type argument list ("" if none).
    /// </summary>
    /// <param name="scope">Where the member is visible; the whole line is searched.</param>
    /// <param name="shadowingNames">Names of local variables; an unqualified use of a member of such a name is the local's.</param>
    /// <param name="qualifier">With <paramref name="isQualified"/>, the expression the call must be qualified by ("" for any).</param>
    /// <param name="parameters">With <paramref name="hasOverloads"/>, the call's arguments must fit these parameters.</param>
    /// <param name="allowMethodGroup">A use of the name without an argument list (a method group) also matches.</param>
    /// <param name="includeQualifier">The match starts at the qualifier rather than at the name.</param>
    public static bool FindMethodCall(string code, string memberName, int index, SearchScope scope, string declaringTypeName, bool isStatic,
        ICollection<string> shadowingNames, out string name, out int startIndex, out int endIndex, out string typeArguments, bool caseSensitive,
        string qualifier, MethodSignature signature, bool isQualified, MemberMatchMode mode, IReadOnlyList<Parameter> parameters, bool hasOverloads,
        bool allowMethodGroup, bool includeQualifier, bool searchBackward)
    {
        // Candidates come in search order, and the first that passes every check is returned.
        foreach (Match match in Matches(code, memberName, index, caseSensitive, searchBackward))
        {
            if (!QualifierFits(match, declaringTypeName, isStatic, shadowingNames, qualifier, isQualified, mode) || !PositionFits(code, match, mode))
            {
                continue;
            }
            int next = SkipSpaces(code, match.NameEnd);
            string callTypeArguments = "";
            // Explicit type arguments, as in "Get<int>(x)". A '<' with no matching '>' makes the
            // candidate fail.
            if (next < code.Length && code[next] == '<')
            {
                int close = BracketMatcher.FindClose(code, next);
                if (close < 0)
                {
                    continue;
                }
                callTypeArguments = code.Substring(next, close - next + 1);
                next = SkipSpaces(code, close + 1);
            }
            int end;
            if (next < code.Length && code[next] == '(')
            {
                int close = BracketMatcher.FindClose(code, next);
                if (close < 0)
                {
                    continue;
                }
                // Only uses are checked against the parameters. A declaration matches with any
                // parameter list.
                if (mode == MemberMatchMode.Usage && !ArgumentsFit(code.Substring(next + 1, close - next - 1), signature, parameters, hasOverloads))
                {
                    continue;
                }
                end = close + 1;
            }
            else if (allowMethodGroup && mode == MemberMatchMode.Usage)
            {
                // A method group ends after its name, or after its type-argument list when it has
                // one.
                end = match.NameEnd + (callTypeArguments.Length > 0 ? next - match.NameEnd : 0);
            }
            else
            {
                continue;
            }
            // With includeQualifier, name and startIndex cover the qualifier too, e.g. "this.Get".
            startIndex = includeQualifier ? match.QualifierStart : match.NameStart;
            endIndex = end;
            name = code.Substring(startIndex, match.NameEnd - startIndex);
            typeArguments = callTypeArguments;
            return true;
        }
        name = "";
        startIndex = -1;
        endIndex = -1;
        typeArguments = "";
        return false;
    }

    /// <summary>
    /// Finds the first access of a field or property (or, for <see cref="MemberKind.Methods"/>, a method group) at or
    /// after <paramref name="index"/>; [startIndex, endIndex) spans the name (from the qualifier with <paramref name="includeQualifier"/>).
    /// </summary>
    public static bool FindMemberAccess(string code, string memberName, int index, SearchScope scope, MemberKind kind, string declaringTypeName, bool isStatic,
        ICollection<string> shadowingNames, out string name, out int startIndex, out int endIndex, bool caseSensitive, string qualifier, bool isQualified,
        MemberMatchMode mode, bool includeQualifier)
    {
        foreach (Match match in Matches(code, memberName, index, caseSensitive, false))
        {
            if (!QualifierFits(match, declaringTypeName, isStatic, shadowingNames, qualifier, isQualified, mode) || !PositionFits(code, match, mode))
            {
                continue;
            }
            int next = SkipSpaces(code, match.NameEnd);
            // A following '(' or a closed '<' list makes the name a call. Calls count only when
            // methods are searched for.
            bool isCall = next < code.Length && (code[next] == '(' || (code[next] == '<' && BracketMatcher.FindClose(code, next) > next));
            if (isCall && kind != MemberKind.Methods)
            {
                continue;
            }
            startIndex = includeQualifier ? match.QualifierStart : match.NameStart;
            endIndex = match.NameEnd;
            name = code.Substring(startIndex, endIndex - startIndex);
            return true;
        }
        name = "";
        startIndex = -1;
        endIndex = -1;
        return false;
    }

    private sealed class Match
    {
        public int NameStart;
        public int NameEnd;
        public int QualifierStart;
        public string Name = "";
        public string Qualifier = "";
    }

    /// <summary>The whole-word occurrences of the name outside literals, with the qualifier written before each.</summary>
    private static IEnumerable<Match> Matches(string code, string memberName, int index, bool caseSensitive, bool backward)
    {
        var matches = new List<Match>();
        if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(memberName))
        {
            return matches;
        }
        // A backward search scans from the line's start and stops at index; reversing then puts
        // the nearest match before index first. An index of -1 searches the whole line.
        int position = backward ? 0 : Math.Max(0, index);
        while ((position = LineScanner.IndexOf(code, memberName, position, caseSensitive)) > -1)
        {
            int end = position + memberName.Length;
            if (backward && index > -1 && position >= index)
            {
                break;
            }
            // A name preceded by an identifier character or '@' is part of another word, e.g.
            // "Count" in "MaxCount".
            bool startsWord = position == 0 || !IsIdentifierChar(code[position - 1]) && code[position - 1] != '@';
            bool endsWord = end >= code.Length || !IsIdentifierChar(code[end]);
            if (startsWord && endsWord)
            {
                var match = new Match { NameStart = position, NameEnd = end, QualifierStart = position, Name = code.Substring(position, end - position) };
                ReadQualifier(code, match);
                matches.Add(match);
            }
            position = end;
        }
        if (backward)
        {
            matches.Reverse();
        }
        return matches;
    }

    /// <summary>Reads the expression before a '.' that precedes the name ("this", "Outer", "a.b[0]").</summary>
    private static void ReadQualifier(string code, Match match)
    {
        int dot = match.NameStart - 1;
        while (dot >= 0 && char.IsWhiteSpace(code[dot]))
        {
            dot--;
        }
        if (dot < 0 || code[dot] != '.')
        {
            return;
        }
        int i = dot - 1;
        // The '?' of "a?.Name" is skipped.
        if (i >= 0 && code[i] == '?')
        {
            i--;
        }
        while (i >= 0)
        {
            while (i >= 0 && char.IsWhiteSpace(code[i]))
            {
                i--;
            }
            // A bracketed part is skipped whole, so "a.b[0].Name" has the qualifier "a.b[0]".
            if (i >= 0 && (code[i] == ')' || code[i] == ']' || code[i] == '>'))
            {
                int open = BracketMatcher.FindOpen(code, i);
                if (open < 0)
                {
                    break;
                }
                i = open - 1;
                continue;
            }
            int wordEnd = i;
            while (i >= 0 && IsIdentifierChar(code[i]))
            {
                i--;
            }
            if (i == wordEnd)
            {
                break;
            }
            if (i >= 0 && code[i] == '@')
            {
                i--;
            }
            // A dot before the word continues the chain leftward.
            if (i >= 0 && code[i] == '.')
            {
                i--;
                continue;
            }
            break;
        }
        int start = i + 1;
        while (start < dot && char.IsWhiteSpace(code[start]))
        {
            start++;
        }
        // Without a qualifier, QualifierStart stays at NameStart.
        if (start < dot)
        {
            match.QualifierStart = start;
            match.Qualifier = code.Substring(start, dot - start).Trim();
        }
    }

    /// <summary>Whether the qualifier of the match (or its absence) refers to the member.</summary>
    private static bool QualifierFits(Match match, string declaringTypeName, bool isStatic, ICollection<string> shadowingNames,
        string qualifier, bool isQualified, MemberMatchMode mode)
    {
        string written = match.Qualifier;
        if (mode == MemberMatchMode.Declaration)
        {
            // A declaration is never qualified.
            return written.Length == 0;
        }
        if (isQualified)
        {
            if (written.Length == 0)
            {
                return false;
            }
            // An empty qualifier accepts any. "ns.Outer" ends with ".Outer", so it fits qualifier
            // "Outer".
            return string.IsNullOrEmpty(qualifier) || written == qualifier || written.EndsWith("." + qualifier, StringComparison.Ordinal);
        }
        if (written.Length == 0)
        {
            // An unqualified name that is also a local refers to the local.
            return shadowingNames == null || !shadowingNames.Contains(match.Name);
        }
        if (written == "this" || written == "base")
        {
            // this and base reach only instance members.
            return !isStatic;
        }
        string typeName = declaringTypeName ?? "";
        // Any other qualifier must be the declaring type's name, compared without type arguments,
        // and the member must be static.
        return isStatic && typeName.Length > 0 && (TypeHelpers.IsShortNameOf(ExpressionHelpers.RemoveTypeArguments(written), ExpressionHelpers.RemoveTypeArguments(typeName)));
    }

    /// <summary>Whether the text before the name fits a declaration (a type before it) or a use (no type before it).</summary>
    private static bool PositionFits(string code, Match match, MemberMatchMode mode)
    {
        if (match.Qualifier.Length > 0)
        {
            // A qualified name is always a use.
            return mode == MemberMatchMode.Usage;
        }
        int i = match.NameStart - 1;
        while (i >= 0 && char.IsWhiteSpace(code[i]))
        {
            i--;
        }
        bool typeBefore = false;
        if (i >= 0)
        {
            char c = code[i];
            if (IsIdentifierChar(c))
            {
                int wordEnd = i;
                while (i >= 0 && IsIdentifierChar(code[i]))
                {
                    i--;
                }
                string word = code.Substring(i + 1, wordEnd - i);
                // "int Count" has a type before the name. "return Count" does not, and neither
                // does a word starting with a digit.
                typeBefore = !KeywordsBeforeExpression.Contains(word) && word != "new" && !char.IsDigit(word[0]);
                if (word == "new")
                {
                    // A name after "new" is a constructor call, so it matches neither mode.
                    return false;
                }
            }
            else
            {
                // "List<int> x", "int[] x" and "int? x" have a type before the name. In "c ? x :
                // y", the '?' follows a space, so x is a use.
                typeBefore = (c == '>' && BracketMatcher.FindOpen(code, i) >= 0) || c == ']'
                    || (c == '?' && i > 0 && (IsIdentifierChar(code[i - 1]) || code[i - 1] == '>' || code[i - 1] == ']'));
            }
        }
        return mode == MemberMatchMode.Declaration ? typeBefore : !typeBefore;
    }

    /// <summary>Whether the call's arguments fit the member's parameter counts and, for an overloaded member, its parameter types.</summary>
    private static bool ArgumentsFit(string argumentText, MethodSignature signature, IReadOnlyList<Parameter> parameters, bool hasOverloads)
    {
        if (signature == null)
        {
            // Without a signature, any argument list fits.
            return true;
        }
        List<string> arguments = argumentText.Trim().Length == 0 ? new List<string>() : BracketMatcher.SplitTopLevel(argumentText, ',');
        if (!signature.AcceptsArgumentCount(arguments.Count))
        {
            return false;
        }
        // Argument types are compared only for an overloaded member with known parameters.
        return !(hasOverloads && parameters != null && ParameterCompatibility.ArgumentsMismatch(arguments, signature, parameters));
    }

    private static int SkipSpaces(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
        {
            index++;
        }
        return index;
    }

    private static bool IsIdentifierChar(char c) => char.IsLetterOrDigit(c) || c == '_';
}
