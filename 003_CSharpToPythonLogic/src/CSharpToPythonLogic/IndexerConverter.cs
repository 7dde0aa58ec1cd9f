/// <summary>
/// Indexer accesses made calls of the methods that converted indexers become: <c>super()[i]</c> reads through
/// <c>super().get(i)</c>, <c>super()[i] = v</c> writes through <c>super().set(i, v)</c>.
/// </summary>
internal static class IndexerConverter
{
    private static readonly string[] CompoundOperators = { "<<=", ">>=", "+=", "-=", "*=", "/=", "%=", "&=", "|=", "^=" };

    /// <summary>
    /// Converts the index access whose '[' is at <paramref name="bracketIndex"/> (or after white space there), with
    /// <paramref name="indexCount"/> indexes, into a call of <paramref name="getterName"/>, or of
    /// <paramref name="setterName"/> when the line assigns it (the value is the setter's last argument; a compound
    /// assignment "+=" reads the element through the getter first). Nothing changes when there is no such access.
    /// </summary>
    public static void Convert(ref string line, int bracketIndex, int indexCount, string getterName, string setterName)
    {
        int openBracket = bracketIndex;
        while (openBracket < line.Length && char.IsWhiteSpace(line[openBracket]))
            openBracket++;
        if (openBracket >= line.Length || line[openBracket] != '[')
            return;

        int closeBracket = Copyright_LorriVik_g316.Copyright_LorriVik_g321(line, openBracket);
        if (closeBracket == -1)
            return;

        string indexes = Copyright_LorriVik_g316._g318(line, openBracket, closeBracket);
        if (indexes.Length == 0 || _g1960.Copyright_LorriVik_g1996(indexes, ',', false).Count != indexCount)
            return;

        string receiver = LogicalOperands.TraverseLeft(line, bracketIndex, Precedence.None).Trim();
        int afterBracket = closeBracket + 1;
        int operatorIndex = afterBracket;
        while (operatorIndex < line.Length && char.IsWhiteSpace(line[operatorIndex]))
            operatorIndex++;

        string assignment = "";
        if (operatorIndex < line.Length && line[operatorIndex] == '=' && (operatorIndex + 1 >= line.Length || line[operatorIndex + 1] != '='))
            assignment = "=";
        else
        {
            foreach (string compound in CompoundOperators)
            {
                if (string.CompareOrdinal(line, operatorIndex, compound, 0, compound.Length) == 0)
                {
                    assignment = compound;
                    break;
                }
            }
        }

        if (assignment.Length == 0)
        {
            line = line.Substring(0, openBracket) + "." + getterName + "(" + indexes + ")" + line.Substring(afterBracket);
            return;
        }

        string value = line.Substring(operatorIndex + assignment.Length).Trim();
        string ending = "";
        if (value.EndsWith(';'))
        {
            value = value.TrimEnd(';').TrimEnd();
            ending = ";";
        }
        if (value.Length == 0)
            return;

        if (assignment != "=")
        {
            if (receiver.Length == 0)
                return;
            string binaryOperator = assignment.Substring(0, assignment.Length - 1);
            value = receiver + "." + getterName + "(" + indexes + ") " + binaryOperator + " (" + value + ")";
        }

        line = line.Substring(0, openBracket) + "." + setterName + "(" + indexes + ", " + value + ")" + ending;
    }
}
