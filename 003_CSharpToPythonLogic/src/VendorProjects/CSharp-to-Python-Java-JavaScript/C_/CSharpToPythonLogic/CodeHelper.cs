/// <summary>The statement helpers of the argument conversions in <see cref="Visitor"/> (see <see cref="Extract"/>).</summary>
internal static class CodeHelper
{
    public static BlockType GetEnclosingBlockType(string line) => Extract.DetectQualified(line);

    public static void InsertStatementBefore(ref string line, BlockType kind, System.Text.StringBuilder builder, string statement, List<string> lines, int lineIndex, out bool inserted, DeclarationsProcessor declarations, string loopStatement, string variable)
        => Extract.InsertStatementBefore(ref line, kind, builder, statement, lines, lineIndex, out inserted, declarations, loopStatement, variable);

    public static void InsertStatementAfter(ref string line, BlockType kind, List<string> lines, int lineIndex, string statement, ref bool inserted, bool intoBody)
        => Extract.InsertStatementAfter(ref line, kind, lines, lineIndex, statement, ref inserted, intoBody);

    /// <summary>Splits a type ("List&lt;int&gt;[]") into its name ("List"), type arguments ("&lt;int&gt;") and array suffix ("[]").</summary>
    public static void SplitType(string type, out string typeName, out string typeArguments, out string arraySuffix) => Extract.SplitType(type, out typeName, out typeArguments, out arraySuffix);

    /// <summary>
    /// The statement with its white space made regular: runs of white space outside literals become one space (the
    /// indentation stays), and no space is left inside brackets or before ';' and ','.
    /// </summary>
    public static string NormalizeStatement(string line)
    {
        // White space is collapsed first, so the pairs below meet at most one space: "(   x"
        // becomes "( x", then "(x".
        LineScanner.CollapseWhiteSpace(ref line);

        // These replacements happen outside literals only. "( )" becomes "()" through the first
        // pair.
        foreach (string[] pair in new[] { new[] { "( ", "(" }, new[] { " )", ")" }, new[] { "[ ", "[" }, new[] { " ]", "]" }, new[] { " ;", ";" }, new[] { " ,", "," } })
            line = LineScanner.ReplaceOutsideLiterals(line, pair[0], pair[1], true, true);

        return line;
    }
}
