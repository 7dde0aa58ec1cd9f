/// <summary>
/// Blocks of the lines being converted: whether a line opens a block, where a block closes, commenting blocks out,
/// bracing the embedded statement of a header, and the names of the members a type block declares.
/// </summary>
internal static class LineBlocks
{
    /// <summary>Comments out the line and the block it opens.</summary>
    public static void CommentOutBlock(ref string line, System.Collections.Generic.List<string> lines, int lineIndex) => BlockFinder.CommentOutBlock(ref line, lines, lineIndex);

    /// <summary>Comments out the block that the line at <paramref name="lineIndex"/> opens (not the line itself).</summary>
    public static void CommentOutBlockBody(System.Collections.Generic.List<string> lines, int lineIndex) => BlockFinder.CommentOutBlockBody(lines, lineIndex);

    /// <summary>Whether the line opens a block (its '{' on the line or on the next code line).</summary>
    public static bool OpensBlock(string line, System.Collections.Generic.IReadOnlyList<string> lines, int lineIndex) => BlockFinder.HasBlock(line, lines, lineIndex);

    /// <summary>The index of the line that closes the block opening at or after <paramref name="lineIndex"/>; -1 if none.</summary>
    public static int BlockEndIndex(System.Collections.Generic.IReadOnlyList<string> lines, int lineIndex) => BlockFinder.GetBlockEndIndex(lines, lineIndex);

    /// <summary>Adds to <paramref name="names"/> the names of the members (fields, events, methods, properties, nested types) that the type block opened at <paramref name="lineIndex"/> declares.</summary>
    public static void AddDeclaredMemberNames(System.Collections.Generic.List<string> lines, int lineIndex, System.Collections.Generic.List<string> names)
    {
        int startIndex = BlockFinder.GetBlockStartIndex(lines, lineIndex);
        int endIndex = BlockFinder.GetBlockEndIndex(lines, lineIndex);
        // Without a complete block, nothing is added.
        if (startIndex == -1 || endIndex == -1)
            return;
        // Names are read only at depth 1, the type's own body, so members of nested types and
        // locals in method bodies are skipped.
        int depth = 0;
        for (int i = startIndex; i <= endIndex; i++)
        {
            string line = lines[i];
            if (line == "ignore" || string.IsNullOrWhiteSpace(line) || CommentParsing.IsCommentLine(line))
                continue;
            string code = CommentParsing.SplitComments(line, out _).Trim();
            // Brace lines and preprocessor directives declare no members.
            if (depth == 1 && code.Length > 0 && !code.StartsWith('{') && !code.StartsWith('}') && !code.StartsWith('#'))
            {
                // Attributes are removed first, so "[Obsolete] int x;" gives x; an attribute-only
                // line becomes empty and is skipped.
                if (code.StartsWith('['))
                    CSToPyLogic.RemoveAttributes(ref code, out _);
                if (code.Length > 0)
                    AddDeclaredNames(code, lines, i, names);
            }
            // The balance is taken after the line's names are read. A member header that opens its
            // block on the same line is therefore read at depth 1.
            depth += BlockFinder.BraceBalance(code);
        }
    }

    /// <summary>Gives the embedded statement of the header at <paramref name="lineIndex"/> braces if it has none.</summary>
    public static void AddBraces(System.Collections.Generic.List<string> lines, int lineIndex) => StatementBlocks.AddBraces(lines[lineIndex], lines, lineIndex);

    private static void AddDeclaredNames(string declaration, System.Collections.Generic.List<string> lines, int lineIndex, System.Collections.Generic.List<string> names)
    {
        LogicalLineType kind = CSharpToPythonConvert.LogicHeaders.GetLineType(declaration, BlockFinder.HasBlock(declaration, lines, lineIndex), "", true, out _);
        string name;
        switch (kind)
        {
            case LogicalLineType.FieldDeclaration:
            case LogicalLineType.EventDeclaration:
                // One line may declare several names: "int a = 1, b;" gives a and b. Commas inside
                // literals do not split.
                foreach (string declarator in LineScanner.SplitOutsideLiterals(declaration.TrimEnd(';'), ',', true))
                {
                    int equalsIndex = LineScanner.IndexOfToken(declarator, "=", 0, true);
                    // With an initializer, the name is the identifier before '='; otherwise it is
                    // the last identifier of the declarator.
                    name = IdentifierScanning.IdentifierBefore(declarator, equalsIndex > -1 ? equalsIndex - 1 : -1);
                    if (name.Length > 0)
                        names.Add(name);
                }
                return;
            case LogicalLineType.StandardMethodHeader:
            case LogicalLineType.PropertyMethodHeader:
            case LogicalLineType.CustomEventHeader:
            case LogicalLineType.DelegateDeclaration:
            case LogicalLineType.APIDeclaration:
                name = CSharpToPythonConvert.LogicHeaders.GetName(declaration);
                break;
            case LogicalLineType.ClassHeader:
                name = CSharpToPythonConvert.LogicHeaders.GetClassName(declaration);
                break;
            case LogicalLineType.StructureHeader:
                name = CSharpToPythonConvert.LogicHeaders.GetStructName(declaration);
                break;
            case LogicalLineType.InterfaceHeader:
                name = CSharpToPythonConvert.LogicHeaders.GetInterfaceName(declaration);
                break;
            case LogicalLineType.EnumHeader:
                name = CSharpToPythonConvert.LogicHeaders.GetNameBeforeColon(declaration);
                break;
            default:
                return;
        }
        if (name.Length > 0)
            names.Add(name);
    }
}
