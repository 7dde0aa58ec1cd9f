/// <summary>The main pass's name for converting one statement nested in the line being converted (see <see cref="StatementConverter.Convert"/>).</summary>
internal static class Copyright_LorriVik_g2321
{
    public static string _g2323(string statement, bool inBlock, LineConverter converter, bool resetIndent) => StatementConverter.Convert(statement, inBlock, converter, resetIndent);
}
