/// <summary>Code lines, types and expressions of a snippet being converted.</summary>
internal static class CSSnippet
{
    /// <summary>
    /// Forwards to Extract.NextCodeLine, so blank, comment and ignored lines are skipped the same
    /// way in both places.
    /// </summary>
    public static int GetNextCodeLineIndex(List<string> lines, int startIndex) => Extract.NextCodeLine(lines, startIndex);

    /// <summary>Splits <c>List&lt;int&gt;[]</c> into its name, its array suffix (<paramref name="extraChars"/>) and its type arguments.</summary>
    public static void SplitTypeName(string type, out string typeName, out string extraChars, out string genericPart) => Extract.SplitType(type, out typeName, out genericPart, out extraChars);

    /// <summary>The expression that ends just before <paramref name="index"/>.</summary>
    public static string GetExpressionLeftSideFromIndex(string code, int index, TypeOptions options) => Extract.Before(code, index, Precedence.None);

    /// <summary>The type that starts at <paramref name="index"/>.</summary>
    public static string GetTypeFromIndex(string code, int index, TypeOptions options) => TypeNameParser.GetTypeAt(code, index);

    /// <summary>The last name of a (qualified) expression, without type arguments: <c>Name</c> in <c>this.Item.Name</c>.</summary>
    public static string GetLastTermInExpression(string expression)
    {
        string text = expression.Trim();
        // Type arguments are cut off first so that the identifier read backwards ends at the name.
        // For example, "this.Item.Get<int>" gives Get.
        if (text.EndsWith('>'))
        {
            int open = BracketMatcher.FindTypeArgumentsOpen(text, text.Length - 1);
            // A '<' at index 0 would leave no name, so the text is then kept as it is.
            if (open > 0)
                text = text.Substring(0, open);
        }
        return IdentifierScanning.IdentifierBefore(text, -1);
    }
}
