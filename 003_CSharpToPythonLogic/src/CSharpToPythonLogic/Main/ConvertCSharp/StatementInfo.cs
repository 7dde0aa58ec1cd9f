using CSharpToPythonConvert;

/// <summary>What kind of statement or declaration a line of the first pass is.</summary>
internal static class StatementInfo
{
    /// <summary>The index of the '"' that closes a verbatim string whose text starts at <paramref name="startIndex"/> ("" escapes a quote); -1 if none.</summary>
    public static int IndexOfClosingDoubleQuote(string text, int startIndex) => LogicHeaders.IndexOfClosingQuote(text, startIndex);

    public static bool IsEventDeclaration(string line) => LogicHeaders.IsEventDeclaration(line);

    public static bool IsEnumDeclaration(string line) => LogicHeaders.IsEnumHeader(line);

    public static bool IsClassDeclaration(string line) => LogicHeaders.IsClassHeader(line);

    public static bool IsStructDeclaration(string line) => LogicHeaders.IsStructureHeader(line);

    public static bool IsInterfaceDeclaration(string line) => LogicHeaders.IsInterfaceHeader(line);

    public static bool IsDelegateDeclaration(string line) => LogicHeaders.IsDelegateDeclaration(line);

    /// <summary>Whether the line declares a record (a record with a body when <paramref name="startsBlock"/>, else a positional record ending with ';').</summary>
    public static bool IsTypeDeclaration(string line, bool startsBlock) => LogicHeaders.IsRecordHeader(line, startsBlock);

    /// <summary>Whether the member declaration has a return type other than <c>void</c>.</summary>
    public static bool HasReturnValue(string declaration) => LogicHeaders.HasNonVoidReturnType(declaration);

    /// <summary>Whether the line declares a member (method, constructor, operator or property) of the type <paramref name="className"/>.</summary>
    public static bool IsMemberDeclaration(string declaration, string className, out bool isConstructor, out bool isOperator, out bool isProperty)
        => LogicHeaders.IsMethodHeader(declaration, className, out isConstructor, out isOperator, out isProperty);

    /// <summary>
    /// The words that, as the first word of a property-shaped line, make it count as a member
    /// declaration. The comparison is ordinal, so "Public" is not a modifier.
    /// </summary>
    private static readonly HashSet<string> MemberModifiers = new HashSet<string>(StringComparer.Ordinal)
    {
        "public", "private", "protected", "internal", "static", "virtual", "override", "abstract", "sealed", "new",
        "extern", "unsafe", "readonly", "required"
    };

    /// <summary>
    /// Whether the line (up to a "=&gt;" body) declares a member: a method, constructor or operator (a member with a parameter
    /// list), or a property or indexer whose declaration starts with a modifier.
    /// </summary>
    public static bool IsMethodDeclaration(string line)
    {
        // Comments are removed first, so a "=>" or a modifier inside a trailing comment is not
        // read as code.
        string code = CommentParsing.SplitComments(line, out _);
        int arrowIndex = LineScanner.IndexOfToken(code, "=>", 0, true);
        // Only the part before an expression body is the header; "int Count => count;" is checked
        // as "int Count".
        string declaration = arrowIndex > -1 ? code.Substring(0, arrowIndex).TrimEnd() : code;
        // No class name is passed, so this accepts members of any type.
        if (!LogicHeaders.IsMethodHeader(declaration, "", out _, out _, out bool isProperty))
            return false;
        if (!isProperty)
            return true;
        // A property-shaped line counts only when its first word is a modifier: "public int Count"
        // is accepted, "int Count" is not. A line with no space is rejected.
        string trimmed = declaration.Trim();
        int spaceIndex = trimmed.IndexOf(' ');
        return spaceIndex > -1 && MemberModifiers.Contains(trimmed.Substring(0, spaceIndex));
    }

    /// <summary>Whether the line is only attribute sections, such as <c>[Serializable]</c> or <c>[field: NonSerialized]</c> (not an indexer or a collection).</summary>
    public static bool IsAttribute(string line)
    {
        string code = CommentParsing.SplitComments(line, out _).Trim();
        // Each pass removes one leading bracket section. The line is an attribute only when
        // nothing is left after them.
        while (code.StartsWith('['))
        {
            int close = BracketMatcher.FindClose(code, 0);
            if (close == -1)
                return false;
            string contents = code.Substring(1, close - 1).Trim();
            // A target prefix such as "field:" is dropped only when it is a name, so "[a ? b : c]"
            // keeps its text.
            int colonIndex = LineScanner.IndexOfToken(contents, ":", 0, true);
            if (colonIndex > -1 && IdentifierScanning.IsIdentifierOrDottedName(contents.Substring(0, colonIndex).Trim()))
                contents = contents.Substring(colonIndex + 1).Trim();
            // Each section must start with a name (or an @name). This rejects "[0]" and "[]",
            // which are index or collection brackets, not attributes.
            if (!IdentifierScanning.IsIdentifierStart(contents.Length > 0 ? contents[0] : ' ') && !contents.StartsWith('@'))
                return false;
            code = code.Substring(close + 1).TrimStart();
        }
        // "[Obsolete] int x;" is false: code follows the attribute.
        return code.Length == 0;
    }

    /// <summary>
    /// Whether the switch expression on <paramref name="line"/>, whose arms are in the block that starts at <paramref name="blockStart"/>, can
    /// become a switch statement (constant patterns only); the arms are put one a line. <paramref name="switchEnd"/> is the line with the
    /// block's closing brace, <paramref name="switchIndex"/> the index of <c>switch</c> in the line and <paramref name="governingExpression"/>
    /// the expression switched on.
    /// </summary>
    public static bool ParseSwitchExpression(string line, System.Collections.Generic.List<string> lines, int blockStart, out int switchEnd, out int switchIndex, out string governingExpression)
    {
        bool convertible = LogicHeaders.IsConvertibleSwitchExpression(line, lines, blockStart, out switchEnd, out switchIndex, out governingExpression);
        // When the helper finds no end, the block's end is searched for. If that fails too,
        // blockStart is used, so switchEnd is never -1.
        if (switchEnd == -1)
        {
            switchEnd = BlockFinder.GetBlockEndIndex(lines, blockStart);
            if (switchEnd == -1)
                switchEnd = blockStart;
        }
        return convertible;
    }
}
