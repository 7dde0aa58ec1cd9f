internal static class CSWords
{
    public static string GetWordEndingAtIndex(string text, int index) => IdentifierScanning.IdentifierBefore(text, index);

    public static string GetWordAfterIndex(string text, int index) => IdentifierScanning.IdentifierAt(text, index);

    /// <summary>
    /// The type name that ends at or before index (after any white space), with its type arguments, array ranks and
    /// nullable marks ("System.Collections.Generic.List&lt;int&gt;[]", "int?"); index -1 means the end of the text.
    /// </summary>
    public static string GetTypeEndingAtIndex(string text, int index)
    {
        if (string.IsNullOrEmpty(text))
            return "";

        // An index of -1, or any index outside the text, starts the scan at the last character.
        int i = index < 0 || index >= text.Length ? text.Length - 1 : index;
        while (i >= 0 && char.IsWhiteSpace(text[i]))
            i--;

        int end = i + 1;
        while (i >= 0)
        {
            char c = text[i];
            // Suffixes are taken off right to left: '?', '*', array ranks and type-argument lists.
            // For example, "List<int>[]?" ends up at the last 't' of List.
            if (c == '?' || c == '*')
                i--;
            else if (c == ']')
            {
                int open = i - 1;
                // Only commas and spaces may stand between the brackets. Anything else, as in an
                // indexer "[i]", stops the suffix scan.
                while (open >= 0 && (text[open] == ',' || char.IsWhiteSpace(text[open])))
                    open--;
                if (open < 0 || text[open] != '[')
                    break;
                i = open - 1;
            }
            else if (c == '>')
            {
                int open = BracketMatcher.FindTypeArgumentsOpen(text, i);
                // A result below 1 also rejects a '<' at index 0, which would leave no name before
                // the type arguments.
                if (open < 1)
                    break;
                i = open - 1;
            }
            else
                break;

            // Spaces are skipped only where they come right before a '[' or '<', so "List <int>"
            // is read as one type.
            while (i >= 0 && char.IsWhiteSpace(text[i]) && (text[i + 1] == '[' || text[i + 1] == '<'))
                i--;
        }

        if (i < 0)
            return "";

        string name = IdentifierScanning.QualifiedIdentifierBefore(text, i);
        if (name.Length == 0)
            return "";

        // The name is searched for backwards from i. That gives its start, while end still covers
        // the suffixes.
        int start = text.LastIndexOf(name, i, StringComparison.Ordinal);
        return text.Substring(start, end - start);
    }
}
