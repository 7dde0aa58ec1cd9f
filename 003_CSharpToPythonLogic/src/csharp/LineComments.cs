/// <summary>
/// Comments of the lines that the passes convert: the comment marker of their (still C#) output, the trailing comment
/// of a code line, and commenting a line out. The final pass turns the marker into Python's "#".
/// </summary>
internal static class LineComments
{
    /// <summary>The line comment marker of the passes' output.</summary>
    public const string Marker = CommentParsing.LINE_COMMENT;

    /// <summary>
    /// Takes the comment off a code line: <paramref name="line"/> keeps the code (without its trailing white space) and
    /// <paramref name="comment"/> gets the comment's text without its marker ("" if the line has none).
    /// </summary>
    public static void SplitComment(ref string line, out string comment) => CommentParsing.FilterStringsAndComments(ref line, out comment);

    /// <summary>The line commented out, at its indentation.</summary>
    public static string CommentOut(string line) => CommentParsing.CommentOut(line);
}
