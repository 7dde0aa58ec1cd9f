/// <summary>Code-aware scanning of expressions (done by <see cref="LineScanner"/>) and plain ordinal string operations.</summary>
internal static class StringUtilities
{
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static int CountOutsideBrackets(string text, char value) => LineScanner.CountOutsideBrackets(text, value);

    public static char NextNonWhitespace(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static string RemoveSpaces(string text) => StringExtensions.RemoveSpaces(text);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool EndsWithText(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);

    public static int IndexOfText(string text, string value) => StringExtensions.IndexOfOrdinal(text, value);

    public static int IndexOfIgnoreCase(string text, string value, int startIndex) => StringExtensions.IndexOfIgnoreCase(text, value, startIndex);

    /// <summary>
    /// Unlike IndexOfText, this search ignores case.
    /// </summary>
    public static int index_of(string text, string value) => StringExtensions.IndexOfIgnoreCase(text, value);

    /// <summary>
    /// Index of the first call or creation of name (as a whole word, optionally with type arguments) that passes
    /// argumentCount arguments; -1 if there is none.
    /// </summary>
    public static int FindInvocationStart(string code, string name, int argumentCount)
    {
        // Starting at -1 makes the first search begin at index 0. Each later search starts one
        // past the previous match, so a rejected occurrence never stops the scan.
        int index = -1;
        while ((index = LineScanner.IndexOfWord(code, name, index + 1, true)) > -1)
        {
            // White space may separate the name from its type arguments or its parenthesis, as in
            // "Foo <int> (a)".
            int next = index + name.Length;
            while (next < code.Length && char.IsWhiteSpace(code[next]))
                next++;

            if (next < code.Length && code[next] == '<')
            {
                int closeAngle = BracketMatcher.FindTypeArgumentsClose(code, next);
                // An unclosed type argument list rejects only this occurrence, and the search goes
                // on.
                if (closeAngle < 0)
                    continue;

                next = closeAngle + 1;
                while (next < code.Length && char.IsWhiteSpace(code[next]))
                    next++;
            }

            // A name not followed by '(' is skipped, such as a bare field or type reference.
            if (next >= code.Length || code[next] != '(')
                continue;

            int closeParen = BracketMatcher.FindClose(code, next);
            if (closeParen < 0)
                continue;

            string arguments = code.Substring(next + 1, closeParen - next - 1);
            // A blank argument list counts as zero arguments. Otherwise the parts split at ',' are
            // counted: "Foo(a, b)" gives "a, b" and a count of 2.
            int count = arguments.Trim().Length == 0 ? 0 : LineScanner.SplitOutsideLiterals(arguments, ',', false).Count;
            if (count == argumentCount)
                return index;
        }

        return -1;
    }
}
