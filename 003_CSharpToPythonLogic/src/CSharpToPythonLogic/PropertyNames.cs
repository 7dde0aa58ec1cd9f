using System.Text;

/// <summary>The names of the get and set methods that converted properties are used through (see <see cref="AccessorNaming"/>).</summary>
internal static class PropertyNames
{
    /// <summary>
    /// How a use of the property <paramref name="propertyName"/> begins once it has become an assignment through its set method
    /// (<c>setName(</c>): such a use needs no further conversion.
    /// </summary>
    public static string AccessorPrefix(string propertyName) => AccessorNaming.SetterName(propertyName);

    /// <summary>
    /// Calls and definitions of accessor methods under their .NET names take the converter's names: <c>get_Name()</c> becomes
    /// <c>getName()</c> and <c>set_Name(v)</c> becomes <c>setName(v)</c>; those of the indexer (<c>get_Item</c>,
    /// <c>set_Item</c>) become <c>get</c> and <c>set</c>.
    /// </summary>
    public static void ConvertAccessors(ref string line)
    {
        // A line without "et_" can hold neither prefix, so it is returned unscanned.
        if (line.IndexOf("et_", StringComparison.Ordinal) == -1)
            return;

        bool[] literal = LineScanner.LiteralMask(line);
        StringBuilder result = new StringBuilder(line.Length);
        int i = 0;
        while (i < line.Length)
        {
            // A prefix counts only at the start of a word outside literals, so "target_x" and a
            // "get_X" inside a string stay as they are.
            bool startsWord = !literal[i] && (i == 0 || !IdentifierScanning.IsIdentifierChar(line[i - 1]));
            if (startsWord && (string.CompareOrdinal(line, i, "get_", 0, 4) == 0 || string.CompareOrdinal(line, i, "set_", 0, 4) == 0))
            {
                string word = IdentifierScanning.IdentifierAt(line, i);
                string propertyName = word.Substring(4);
                int end = i + word.Length;
                // The text after the prefix must start like an identifier, and a '(' must follow.
                // "get_" alone, "get_1" and an uncalled get_Value are left unchanged.
                if (propertyName.Length > 0 && IdentifierScanning.IsIdentifierStart(propertyName[0]) && LineScanner.NextNonSpaceChar(line, end) == '(')
                {
                    // The prefix matched as either "get_" or "set_", so its first letter tells
                    // which.
                    bool isGetter = line[i] == 'g';
                    if (propertyName == "Item")
                        result.Append(isGetter ? AstConversionResources.Get : AstConversionResources.Set);
                    else
                        result.Append(isGetter ? AccessorNaming.GetterName(propertyName) : AccessorNaming.SetterName(propertyName));

                    // The whole identifier is skipped so that its tail is not scanned again.
                    i = end;
                    continue;
                }
            }

            result.Append(line[i]);
            i++;
        }

        line = result.ToString();
    }
}
