/// <summary>
/// Statements that a conversion builds in C# form while it converts a line (a temporary for a ref or out argument, an
/// increment written out as an assignment), made Python statements by the main pass before they are inserted.
/// </summary>
internal static class StatementFormatter
{
    /// <summary>
    /// The statement converted by the main pass (see <see cref="StatementConverter.Convert"/>): <paramref name="inBlock"/>
    /// tells whether it stands in a method body, <paramref name="converter"/> is the main-pass converter whose state
    /// applies (a fresh one when null), <paramref name="resetIndent"/> starts the indentation anew.
    /// </summary>
    public static string Format(string statement, bool inBlock, LineConverter converter, bool resetIndent) => StatementConverter.Convert(statement, inBlock, converter, resetIndent);
}
