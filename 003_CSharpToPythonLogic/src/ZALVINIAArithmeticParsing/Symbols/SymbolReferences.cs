/// <summary>
/// Rewriting of the references to a declared symbol in a C# statement being converted: unqualified uses, uses
/// through "this.", uses as the member after a '.', and the argument count of a call.
/// </summary>
internal static class SymbolReferences
{
    /// <summary>
    /// Replaces the unqualified uses of the name (and "this.name") outside literals with the replacement. With
    /// calls false, uses followed by an argument list are left alone; with calls true, only those are replaced.
    /// Uses that are named arguments ("name: value") or that follow a '.' are never replaced. Returns the number of
    /// replacements.
    /// </summary>
    public static int ReplaceUnqualified(ref string statement, string name, string replacement, bool? calls)
    {
        if (name.Length == 0)
            return 0;
        // The "this.name" uses are replaced first, so each one is replaced as a whole before the
        // plain name pass.
        return Replace(ref statement, Keywords.This + "." + name, replacement, calls) + Replace(ref statement, name, replacement, calls);
    }

    /// <summary>Replaces only the uses of the name through "this." (see <see cref="ReplaceUnqualified"/>).</summary>
    public static int ReplaceThisQualified(ref string statement, string name, string replacement, bool? calls)
    {
        if (name.Length == 0)
            return 0;
        return Replace(ref statement, Keywords.This + "." + name, replacement, calls);
    }

    private static int Replace(ref string statement, string word, string replacement, bool? calls)
    {
        int count = 0;
        int index = -1;
        while ((index = LineScanner.IndexOfWord(statement, word, index + 1, true)) > -1)
        {
            int after = index + word.Length;
            // With calls null, uses both with and without an argument list are replaced.
            if (calls.HasValue && IsCallAt(statement, after) != calls.Value)
                continue;
            int next = SkipSpaces(statement, after);
            // A single ':' after the name marks a named argument and is skipped. A '::' is not
            // treated that way, and neither is a ?: branch or a colon that ends the statement.
            if (next < statement.Length && statement[next] == ':' && (next + 1 >= statement.Length || statement[next + 1] != ':') && !IsConditionalBranch(statement, index) && !IsBlockColon(statement, next))
                continue;
            // A name followed by "=>" is a lambda parameter and is left alone.
            if (next < statement.Length && statement[next] == '=' && next + 1 < statement.Length && statement[next + 1] == '>')
                continue;

            statement = statement.Substring(0, index) + replacement + statement.Substring(after);
            // The search resumes just past the replacement, so a replacement that contains the
            // name is not matched again. Replacing "x" by "self.x" at index 4 sets index to 9, and
            // the next search starts at 10.
            index += replacement.Length - 1;
            count++;
        }
        return count;
    }

    /// <summary>
    /// When the member name at the given index (just after a '.') is the name, replaces it with the replacement and
    /// moves the index to the end of the replacement; returns true then.
    /// </summary>
    public static bool ReplaceMemberAt(ref string statement, ref int memberIndex, string name, string replacement, bool? calls)
    {
        // The name must match exactly (ordinal) at memberIndex. The identifier check below stops
        // "count" from matching inside "counter".
        if (memberIndex < 0 || memberIndex + name.Length > statement.Length || string.CompareOrdinal(statement, memberIndex, name, 0, name.Length) != 0)
            return false;
        int after = memberIndex + name.Length;
        if (after < statement.Length && IsIdentifierChar(statement[after]))
            return false;
        if (calls.HasValue && IsCallAt(statement, after) != calls.Value)
            return false;
        statement = statement.Substring(0, memberIndex) + replacement + statement.Substring(after);
        memberIndex += replacement.Length;
        return true;
    }

    /// <summary>True when an argument list (possibly after a type argument list) follows the index.</summary>
    public static bool IsCallAt(string statement, int index)
        => ArgumentListAt(statement, index) > -1;

    /// <summary>The index of the '(' of the argument list that follows the index (possibly after a type argument list); -1 if none.</summary>
    public static int ArgumentListAt(string statement, int index)
    {
        int next = SkipSpaces(statement, index);
        // A type argument list is skipped: in "Foo<int>(" this gives the index of the '('. An
        // unclosed '<' gives -1.
        if (next < statement.Length && statement[next] == '<')
        {
            int close = LogicalOperands.FindClosing(statement, next, '<', '>');
            if (close < 0)
                return -1;
            next = SkipSpaces(statement, close + 1);
        }
        return next < statement.Length && statement[next] == '(' ? next : -1;
    }

    /// <summary>The number of arguments in the argument list that opens at the given '('; -1 when it isn't closed.</summary>
    public static int CountArguments(string statement, int openIndex)
    {
        int close = LogicalOperands.FindClosing(statement, openIndex, '(', ')');
        if (close < 0)
            return -1;
        string arguments = statement.Substring(openIndex + 1, close - openIndex - 1);
        // An empty or whitespace-only list gives 0. "(a, b)" gives 2.
        return arguments.Trim().Length == 0 ? 0 : LineScanner.SplitOutsideLiterals(arguments, ',', false).Count;
    }

    private static bool IsConditionalBranch(string statement, int index)
    {
        // A '?' before the use that is not followed by '.' or '[' is taken as a ?: operator, not a
        // null-conditional access. In that case the ':' belongs to the branch.
        int question = LineScanner.LastIndexOfWord(statement, '?', index);
        return question > -1 && (question + 1 >= statement.Length || (statement[question + 1] != '.' && statement[question + 1] != '['));
    }

    /// <summary>True for the ':' that ends a Python block header ("if total > limit:"), which no value follows.</summary>
    private static bool IsBlockColon(string statement, int colonIndex)
        => SkipSpaces(statement, colonIndex + 1) >= statement.Length;

    private static int SkipSpaces(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
            index++;
        return index;
    }

    /// <summary>
    /// '@' and any other character besides letters, digits and '_' count as a word boundary.
    /// </summary>
    private static bool IsIdentifierChar(char c) => char.IsLetterOrDigit(c) || c == '_';
}
