/// <summary>Declarations in the lines of a snippet being converted.</summary>
internal static class CSDeclarations
{
    public static string GetAccessModifier(string code) => CSharpToPythonConvert.LogicHeaders.GetAccessModifier(code);

    /// <summary>
    /// Finds the block of the property declared at the line <paramref name="patternIndex"/> (its header): <paramref name="declarationStartIndex"/>
    /// is its declaration, <paramref name="patternEndIndex"/> the line with its closing brace, and <paramref name="scopeEndIndex"/> the line of a
    /// <c>get;</c> accessor without a body (-1 if there is none). False if the declaration has no block.
    /// </summary>
    public static bool FindDeclarationPattern(List<string> lines, int patternIndex, out int declarationStartIndex, out int patternEndIndex, out int scopeEndIndex)
    {
        declarationStartIndex = -1;
        patternEndIndex = -1;
        scopeEndIndex = -1;
        if (patternIndex < 0 || patternIndex >= lines.Count)
            return false;
        declarationStartIndex = patternIndex;
        patternEndIndex = BlockFinder.GetBlockEndIndex(lines, declarationStartIndex);
        if (patternEndIndex == -1)
            return false;
        for (int i = declarationStartIndex + 1; i < patternEndIndex; i++)
        {
            string code = CommentParsing.SplitComments(lines[i], out _).Trim();
            if (code == "get;" || code.EndsWith(" get;", StringComparison.Ordinal))
            {
                scopeEndIndex = i;
                break;
            }
        }
        return true;
    }

    /// <summary>The name as a valid identifier: characters that cannot be in an identifier become '_', and a keyword gets '@'.</summary>
    public static string Escape(string name)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder(name.Length);
        foreach (char c in name.Trim())
            result.Append(IdentifierScanning.IsIdentifierChar(c) || c == '@' ? c : '_');
        string escaped = result.ToString();
        return Keywords.IsReserved(escaped) ? "@" + escaped : escaped;
    }

    /// <summary>The type name without white space and without a <c>global::</c> prefix.</summary>
    public static string NormalizeTypeName(string typeName)
    {
        string normalized = typeName.Replace(" ", "").Trim();
        return normalized.StartsWith("global::", StringComparison.Ordinal) ? normalized.Substring("global::".Length) : normalized;
    }

    /// <summary>The index of the last line of the block that contains the line <paramref name="lineIndex"/> (the line before its closing brace); -1 if none.</summary>
    public static int FindEndOfDeclarationGroup(List<string> lines, int lineIndex)
    {
        int depth = 0;
        for (int i = lineIndex + 1; i < lines.Count; i++)
        {
            string code = CommentParsing.SplitComments(lines[i], out _);
            bool[] literal = LineScanner.LiteralMask(code);
            for (int j = 0; j < code.Length; j++)
            {
                if (literal[j])
                    continue;
                if (code[j] == '{')
                    depth++;
                else if (code[j] == '}' && --depth < 0)
                    return i - 1;
            }
        }
        return -1;
    }
}
