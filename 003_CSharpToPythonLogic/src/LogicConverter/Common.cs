using System.Collections.Generic;

/// <summary>
/// Operator symbols and parameter lists of operator declarations.
/// </summary>
internal static class Common
{
    /// <summary>
    /// The first of <paramref name="symbols"/> found in <paramref name="code"/> from <paramref name="startIndex"/> on,
    /// outside literals; at one position the earlier symbol in the list wins. -1 (and "") when none is found.
    /// </summary>
    internal static int GetFirstMatch(string code, int startIndex, IReadOnlyList<string> symbols, out string symbol)
    {
        symbol = "";
        // The mask is built once per call over the whole text, so a symbol inside a string or char
        // literal is never matched.
        bool[] literal = LineScanner.LiteralMask(code);
        for (int i = System.Math.Max(startIndex, 0); i < code.Length; i++)
        {
            if (literal[i])
                continue;

            // List order breaks ties at one position, so a symbol that is a prefix of another
            // (such as "<" and "<=") must come after it.
            foreach (string candidate in symbols)
            {
                // An empty candidate is skipped, since it would match at every position.
                if (candidate.Length > 0 && string.CompareOrdinal(code, i, candidate, 0, candidate.Length) == 0)
                {
                    symbol = candidate;
                    return i;
                }
            }
        }

        return -1;
    }

    internal static int IndexOfClosingCharacter(string code, int openIndex) => BracketMatcher.FindClose(code, openIndex);

    /// <summary>The parameter names of the parameter list opened at <paramref name="openParenIndex"/>, joined by ",".</summary>
    internal static string RemoveMethodDataTypes(string code, int openParenIndex) => ParameterNames(code, openParenIndex, ",");

    /// <summary>The parameter names of the parameter list opened at <paramref name="openParenIndex"/>, joined by ", ".</summary>
    internal static string RemoveMethodDataTypesSpaced(string code, int openParenIndex) => ParameterNames(code, openParenIndex, ", ");

    private static string ParameterNames(string code, int openParenIndex, string separator)
    {
        string parameters = BracketMatcher.TrimmedContents(code, openParenIndex);
        if (parameters.Length == 0)
            return "";

        List<string> names = new List<string>();
        foreach (string parameter in BracketMatcher.SplitTopLevel(parameters, ','))
        {
            // A default value is cut at the top-level '=', so "int count = 5" yields "count".
            string declaration = BracketMatcher.SplitTopLevel(parameter, '=')[0].TrimEnd();
            int nameStart = declaration.Length;
            // Walks back over the trailing identifier: "ref List<int> items" gives "items"; a
            // verbatim '@' is kept with it.
            while (nameStart > 0 && (char.IsLetterOrDigit(declaration[nameStart - 1]) || declaration[nameStart - 1] == '_'))
                nameStart--;

            if (nameStart > 0 && declaration[nameStart - 1] == '@')
                nameStart--;

            // With no identifier characters at the end, the whole trimmed declaration is kept.
            names.Add(nameStart < declaration.Length ? declaration.Substring(nameStart) : declaration.Trim());
        }

        return string.Join(separator, names);
    }
}
