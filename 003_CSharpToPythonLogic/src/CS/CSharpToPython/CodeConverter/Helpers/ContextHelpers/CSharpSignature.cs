using System.Text.RegularExpressions;

/// <summary>Patterns and expression reading for matching a node's text against the symbols of a scope.</summary>
internal static class CSharpSignature
{
    /// <summary>
    /// The regular expression that finds the node's text as a whole name: not inside a longer identifier and not as
    /// the member part of another name (no '.' before it).
    /// </summary>
    public static string regexStr(string node)
        => @"(?<![\w.@])" + Regex.Escape(node.Trim()) + @"(?!\w)";

    /// <summary>The expression that begins after the given index (-1: at the start of the node).</summary>
    public static string ReadExpression(string node, int position, Precedence stop)
        => LogicalOperands.TraverseRight(node, position, stop);
}
