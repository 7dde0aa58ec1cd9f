/// <summary>
/// Argument lists of calls (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class ParenthesisHelper
{
    internal static int FindMatchingCloseBracket(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int FindMatchingOpenParenthesis(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    internal static string ContentsBetween(string text, int openIndex) => BracketMatcher.Contents(text, openIndex);

    internal static string ContentsBetween(string text, int openIndex, int closeIndex) => BracketMatcher.Contents(text, openIndex, closeIndex);

    /// <summary>
    /// The '(' that opens the argument list of the call whose (qualified) name starts at <paramref name="nameIndex"/>,
    /// after any type-argument list; -1 when the name is not followed by one.
    /// </summary>
    internal static int FindOpeningParenthesis(string text, int nameIndex)
    {
        // A negative name index, such as one from a failed IndexOf, gives -1 without scanning.
        if (nameIndex < 0)
            return -1;

        int index = nameIndex;
        // The name is skipped with its qualifiers and any '@' of a verbatim identifier, so
        // "List.Add" and "@class" are read whole.
        while (index < text.Length && (char.IsLetterOrDigit(text[index]) || text[index] == '_' || text[index] == '@' || text[index] == '.'))
            index++;

        index = SkipSpaces(text, index);
        // For a generic call like "Foo<int> (x)" the '(' after the '>' is returned. A '<' with no
        // closing '>' gives -1.
        if (index < text.Length && text[index] == '<')
        {
            int closeAngle = BracketMatcher.FindTypeArgumentsClose(text, index);
            if (closeAngle == -1)
                return -1;

            index = SkipSpaces(text, closeAngle + 1);
        }

        // A name not followed by '(' gives -1, as with a property access.
        return index < text.Length && text[index] == '(' ? index : -1;
    }

    /// <summary>
    /// The trimmed arguments of the call whose name starts at <paramref name="nameIndex"/>, in the parentheses opened at
    /// <paramref name="openIndex"/> (looked up from the name when -1).
    /// </summary>
    internal static string GetArguments(string text, int nameIndex, int openIndex)
    {
        // -1 means the '(' has not been looked up yet. If the lookup also fails, TrimmedContents
        // is passed -1.
        if (openIndex == -1)
            openIndex = FindOpeningParenthesis(text, nameIndex);

        return BracketMatcher.TrimmedContents(text, openIndex);
    }

    private static int SkipSpaces(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
            index++;

        return index;
    }
}
