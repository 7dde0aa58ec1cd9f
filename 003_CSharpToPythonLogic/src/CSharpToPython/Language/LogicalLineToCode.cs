/// <summary>Reduces a logical line to its code before it is analysed.</summary>
internal static class LogicalLineToCode
{
    /// <summary>Removes the comments (and trailing white space) from the statement; string literals stay.</summary>
    public static void FilterTextToCode(ref string statement) => CommentParsing.FilterStringsAndComments(ref statement, out _);

    /// <summary>The number of type arguments in a list such as <c>&lt;int, string&gt;</c>; 0 for an empty text.</summary>
    public static int CountTypeArguments(string typeArguments) => TypeNameParser.CountTypeArguments(typeArguments);
}
