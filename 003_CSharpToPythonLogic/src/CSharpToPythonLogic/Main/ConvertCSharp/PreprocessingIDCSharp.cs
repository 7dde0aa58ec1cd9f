/*
 * Resolves #if chains whose outcome is fixed by the file's own #define and #undef lines, blanking
 * the branches that would not compile and the directive lines themselves. Symbols are stored per
 * file, keyed by that file's line list, so files never see each other's symbols. A #define counts
 * only for #if lines handled after it, because each condition reads the table as it stands at that
 * moment. Conditions are parsed by a small recursive-descent parser that uses three-valued logic,
 * where null means unknown. An unknown condition reached before a true one leaves the whole chain
 * untouched.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// Preprocessor directives in the first pass: <c>#define</c> and <c>#undef</c> set the symbols of the file, and an <c>#if</c> chain
/// whose conditions use only those symbols (or true/false) is resolved: the lines of the branches that are not compiled and the
/// directive lines go. Conditions on other symbols are left to the later passes.
/// </summary>
internal static class PreprocessingIDCSharp
{
    /// <summary>
    /// The key is the list object itself, not its contents, and each table lives only as long as
    /// its list.
    /// </summary>
    private static readonly ConditionalWeakTable<List<string>, Dictionary<string, bool>> SymbolsByFile = new ConditionalWeakTable<List<string>, Dictionary<string, bool>>();

    /// <summary>Records a <c>#define</c> or <c>#undef</c> of the file (<paramref name="lines"/>); <paramref name="handledLine"/> is true for those directives.</summary>
    public static void HandleDefineDirective(string line, List<string> lines, int lineIndex, out bool handledLine)
    {
        handledLine = false;
        // Comments are removed first, so "#define DEBUG // note" is read as "#define DEBUG".
        string directive = CommentParsing.SplitComments(line, out _).Trim();
        bool isDefine = LineScanner.OccursAt(directive, 0, "#define", false, true);
        if (!isDefine && !LineScanner.OccursAt(directive, 0, "#undef", false, true))
            return;
        // The symbol is read from the first space of the directive; if the directive has no space,
        // an empty symbol leaves the line unhandled.
        string symbol = IdentifierScanning.IdentifierAt(directive, directive.IndexOf(' ') > -1 ? directive.IndexOf(' ') : directive.Length);
        if (symbol.Length == 0)
            return;
        // #undef stores false, so the symbol becomes known as false rather than unknown, and a
        // later directive for the same symbol overwrites the earlier one.
        SymbolsByFile.GetOrCreateValue(lines)[symbol] = isDefine;
        handledLine = true;
    }

    /// <summary>
    /// Resolves the <c>#if</c> chain that starts at <paramref name="lineIndex"/> when its conditions can be evaluated: the compiled branch stays,
    /// the others and the directive lines become "ignore" (<paramref name="handledLine"/>).
    /// </summary>
    public static void HandleConditionalDirective(string line, List<string> lines, int lineIndex, out bool handledLine)
    {
        handledLine = false;
        string directive = CommentParsing.SplitComments(line, out _).Trim();
        if (!IsDirective(directive, "#if"))
            return;
        // The table is null when the file has no #define or #undef; then every symbol other than
        // true and false evaluates to unknown.
        SymbolsByFile.TryGetValue(lines, out Dictionary<string, bool> symbols);

        // directiveLines and conditions run in parallel: entry k holds the line that opens branch
        // k and that branch's condition.
        List<int> directiveLines = new List<int> { lineIndex };
        List<bool?> conditions = new List<bool?> { Evaluate(directive.Substring("#if".Length), symbols) };
        // depth counts the nested #if chains, so their #elif, #else and #endif lines are not taken
        // as part of this chain.
        int depth = 0;
        int endIndex = -1;
        for (int i = lineIndex + 1; i < lines.Count && endIndex == -1; i++)
        {
            string text = CommentParsing.SplitComments(lines[i], out _).Trim();
            if (IsDirective(text, "#if"))
                depth++;
            else if (IsDirective(text, "#endif"))
            {
                if (depth == 0)
                    endIndex = i;
                else
                    depth--;
            }
            else if (depth == 0 && IsDirective(text, "#elif"))
            {
                directiveLines.Add(i);
                conditions.Add(Evaluate(text.Substring("#elif".Length), symbols));
            }
            else if (depth == 0 && IsDirective(text, "#else"))
            {
                directiveLines.Add(i);
                // #else is a branch whose condition is always true, so it is chosen only when no
                // earlier branch is.
                conditions.Add(true);
            }
        }
        // Without a matching #endif, nothing is changed.
        if (endIndex == -1)
            return;

        int activeBranch = -1;
        // Branches are checked in order, and the first true one wins. For "#if DEBUG / #elif X"
        // with DEBUG defined, branch 0 is chosen even though X is unknown. If every condition is
        // false and there is no #else, activeBranch stays -1 and every branch is removed.
        for (int branch = 0; branch < conditions.Count && activeBranch == -1; branch++)
        {
            if (conditions[branch] == null)
                return;
            if (conditions[branch] == true)
                activeBranch = branch;
        }
        // Appending the #endif index lets branch k end at directiveLines[k + 1], including the
        // last branch.
        directiveLines.Add(endIndex);
        for (int branch = 0; branch < conditions.Count; branch++)
        {
            int branchEnd = directiveLines[branch + 1];
            for (int i = directiveLines[branch]; i < branchEnd; i++)
            {
                // The opening directive line of each branch always goes. Nested directives inside
                // the kept branch stay in place and are resolved when they are reached.
                if (branch != activeBranch || i == directiveLines[branch])
                    lines[i] = "ignore";
            }
        }
        lines[endIndex] = "ignore";
        handledLine = true;
    }

    private static bool IsDirective(string text, string directive)
    {
        if (!text.StartsWith('#'))
            return false;
        string compact = "#" + text.Substring(1).TrimStart();
        // Spaces after '#' are allowed ("#  if" reads as "#if"), and the name must end there, so
        // "#iffy" does not count as "#if".
        return compact.StartsWith(directive, StringComparison.Ordinal) && (compact.Length == directive.Length || !IdentifierScanning.IsIdentifierChar(compact[directive.Length]));
    }

    /// <summary>The value of a directive condition; null when it uses a symbol the file does not define or undefine.</summary>
    private static bool? Evaluate(string condition, Dictionary<string, bool> symbols)
    {
        int position = 0;
        bool? value = ParseOr(condition.Trim(), ref position, symbols);
        // The parse must use up the whole condition, so trailing text such as "A B" makes the
        // result unknown.
        return position >= condition.Trim().Length ? value : null;
    }

    /// <summary>
    /// Precedence runs from lowest to highest: ||, then &amp;&amp;, then == and !=, then ! and
    /// parentheses.
    /// </summary>
    private static bool? ParseOr(string text, ref int position, Dictionary<string, bool> symbols)
    {
        bool? left = ParseAnd(text, ref position, symbols);
        while (Accept(text, ref position, "||"))
        {
            bool? right = ParseAnd(text, ref position, symbols);
            // "true || unknown" is true, while "false || unknown" is unknown.
            left = left == true || right == true ? true : left == null || right == null ? null : false;
        }
        return left;
    }

    private static bool? ParseAnd(string text, ref int position, Dictionary<string, bool> symbols)
    {
        bool? left = ParseEquality(text, ref position, symbols);
        while (Accept(text, ref position, "&&"))
        {
            bool? right = ParseEquality(text, ref position, symbols);
            // "false && unknown" is false, while "true && unknown" is unknown.
            left = left == false || right == false ? false : left == null || right == null ? null : true;
        }
        return left;
    }

    private static bool? ParseEquality(string text, ref int position, Dictionary<string, bool> symbols)
    {
        bool? left = ParseUnary(text, ref position, symbols);
        while (true)
        {
            bool equal = Accept(text, ref position, "==");
            if (!equal && !Accept(text, ref position, "!="))
                return left;
            bool? right = ParseUnary(text, ref position, symbols);
            // For "A != B" with A true and B false, equal is false and left == right is false, so
            // the result is true.
            left = left == null || right == null ? null : equal == (left == right);
        }
    }

    private static bool? ParseUnary(string text, ref int position, Dictionary<string, bool> symbols)
    {
        if (Accept(text, ref position, "!"))
        {
            bool? operand = ParseUnary(text, ref position, symbols);
            return operand == null ? null : !operand;
        }
        if (Accept(text, ref position, "("))
        {
            bool? inner = ParseOr(text, ref position, symbols);
            // A missing ")" makes the group unknown.
            return Accept(text, ref position, ")") ? inner : null;
        }
        SkipSpaces(text, ref position);
        string symbol = IdentifierScanning.IdentifierAt(text, position);
        if (symbol.Length == 0)
        {
            // Moving past the end forces Evaluate to return null for a missing operand, as in "A
            // &&" or an empty condition.
            position = text.Length + 1;
            return null;
        }
        position += symbol.Length;
        if (symbol == "true")
            return true;
        if (symbol == "false")
            return false;
        return symbols != null && symbols.TryGetValue(symbol, out bool defined) ? defined : null;
    }

    private static bool Accept(string text, ref int position, string token)
    {
        SkipSpaces(text, ref position);
        // "!" is not accepted when '=' follows it, so "A != B" is read as one != operator rather
        // than as a negation.
        if (position + token.Length <= text.Length && string.CompareOrdinal(text, position, token, 0, token.Length) == 0 && !(token == "!" && position + 1 < text.Length && text[position + 1] == '='))
        {
            position += token.Length;
            return true;
        }
        return false;
    }

    private static void SkipSpaces(string text, ref int position)
    {
        while (position < text.Length && char.IsWhiteSpace(text[position]))
            position++;
    }
}
