/// <summary>Names in a line being converted.</summary>
internal static class NameParser
{
    /// <summary>The identifier that starts at <paramref name="index"/>.</summary>
    public static string GetNameAt(string line, int index) => IdentifierScanning.IdentifierAt(line, index);

    /// <summary>Whether the text is a type name.</summary>
    public static bool IsTypeName(string typeName) => TypeNameParser.IsTypeName(typeName);

    /// <summary>
    /// The (qualified) name that ends at <paramref name="endIndex"/>, with the type arguments it ends with: <c>List&lt;int&gt;</c> before the
    /// '(' of <c>new List&lt;int&gt;()</c>; "" if no name ends there.
    /// </summary>
    public static string GetPrecedingName(string line, int endIndex)
    {
        // An endIndex at or past the end of the line is clamped to its last character, and
        // trailing white space is skipped.
        int end = Math.Min(endIndex, line.Length - 1);
        while (end >= 0 && char.IsWhiteSpace(line[end]))
            end--;
        if (end < 0)
            return "";
        int nameEnd = end;
        // A name ending in type arguments is read from before its '<'. An open index below 1
        // leaves no room for a name, so "" is returned.
        if (line[end] == '>')
        {
            int open = BracketMatcher.FindTypeArgumentsOpen(line, end);
            if (open < 1)
                return "";
            nameEnd = open - 1;
        }
        string name = IdentifierScanning.QualifiedIdentifierBefore(line, nameEnd);
        if (name.Length == 0)
            return "";
        // The name is searched back from nameEnd so that the result reaches from its first letter
        // through the closing '>'. For example, "List<int>" is returned rather than "List".
        int start = line.LastIndexOf(name, nameEnd, StringComparison.Ordinal);
        return start < 0 ? name : line.Substring(start, end + 1 - start);
    }
}
