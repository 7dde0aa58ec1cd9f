internal static class Translation_Utilities
{
    /// <summary>
    /// Returns the quoted value of the XML attribute <paramref name="attributeName"/> found at or after <paramref name="startIndex"/>
    /// (e.g. "System.Text" for <c>&lt;Using Include="System.Text" /&gt;</c>), or "" if there is none.
    /// </summary>
    public static string Substring(string text, string attributeName, int startIndex)
    {
        int nameIndex = text.IndexOf(attributeName, startIndex, System.StringComparison.Ordinal);
        if (nameIndex < 0)
        {
            return "";
        }

        int index = nameIndex + attributeName.Length;
        while (index < text.Length && char.IsWhiteSpace(text[index]))
        {
            index++;
        }
        if (index >= text.Length || text[index] != '=')
        {
            return "";
        }

        index++;
        while (index < text.Length && char.IsWhiteSpace(text[index]))
        {
            index++;
        }
        if (index >= text.Length || (text[index] != '"' && text[index] != '\''))
        {
            return "";
        }

        char quote = text[index];
        int closingQuoteIndex = text.IndexOf(quote, index + 1);
        if (closingQuoteIndex < 0)
        {
            return "";
        }

        return text.Substring(index + 1, closingQuoteIndex - index - 1).Trim();
    }
}
