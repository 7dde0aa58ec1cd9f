/// <summary>
/// Statement syntax in the final pass: the argument list of a call, the parts of a type, C# declarations still left in
/// the code, and statements that continue on the next line.
/// </summary>
internal static class SyntaxHelper
{
    /// <summary>Words that start a statement that is no declaration, in C# or in the Python the passes have written.</summary>
    private static readonly HashSet<string> StatementWords = new HashSet<string>(StringComparer.Ordinal)
    {
        "return", "yield", "raise", "throw", "del", "import", "from", "assert", "await", "print", "global", "global_", "nonlocal",
        "pass", "break", "continue", "lambda", "not", "async", "if", "elif", "else", "while", "for", "foreach", "with", "try",
        "except", "catch", "finally", "class", "def", "goto", "case", "match", "new", "using", "namespace", "is", "in", "and", "or",
        "switch", "do", "lock", "checked", "unchecked", "unsafe", "fixed", "typeof", "sizeof", "nameof", "default"
    };

    /// <summary>
    /// A next line that starts with one of these continues the statement. "and " and "or " keep
    /// their space, so names like "order" do not match.
    /// </summary>
    private static readonly string[] ContinuingStarts = { ".", "&&", "||", "??", "==", "!=", "and ", "or ", "*", "/", "%" };

    /// <summary>
    /// The index of the '(' that opens the argument list of the call of <paramref name="memberName"/> at (or after)
    /// <paramref name="index"/>, after any type arguments of the call (returned in <paramref name="typeArguments"/>); -1 if
    /// the member is not called there.
    /// </summary>
    public static int FindArgumentListStart(string codeLine, int index, string memberName, out string typeArguments)
    {
        // Assigned before any return, as every out parameter must be.
        typeArguments = "";
        int nameIndex = NameIndex(codeLine, index, memberName);
        if (nameIndex == -1)
            return -1;

        return LineExpressions.CallArgumentsOpen(codeLine, nameIndex, memberName, out typeArguments);
    }

    public static int FindArgumentListStart(string codeLine, int index, string memberName) => FindArgumentListStart(codeLine, index, memberName, out _);

    public static void SplitTypeName(string type, out string typeName, out string typeArguments, out string typeSuffix) => Extract.SplitType(type, out typeName, out typeArguments, out typeSuffix);

    /// <summary>
    /// A C# variable declaration still left on the line becomes a Python assignment: <c>int a = 1, b;</c> gives
    /// <c>a, b = 1, 0</c> (a declarator without a value takes the type's default value).
    /// </summary>
    public static void ConvertDeclarations(ref string line)
    {
        string code = line.Trim();
        // Block headers ending in ':' and lines led by a statement word ("return x", "if a") are
        // never read as declarations.
        if (code.Length == 0 || code.EndsWith(':') || StatementWords.Contains(IdentifierScanning.IdentifierAt(code, 0)))
            return;

        if (!VariableDeclarations.TryParse(code, false, out _, out string typeName, out string arraySuffix, out List<string> names, out List<string> values, out string typeArguments, out _))
            return;

        // Checked again because the parsed type can itself be a statement word.
        if (StatementWords.Contains(typeName))
            return;

        List<string> assigned = new List<string>(values.Count);
        foreach (string value in values)
        {
            // A declarator without a value gets a default: None for an array, else the type's
            // default. So "int a, b = 2" gives "a, b = 0, 2".
            if (value.Length > 0)
                assigned.Add(value);
            else if (arraySuffix.Length > 0)
                assigned.Add(PythonKeywords.None);
            else
                assigned.Add(PythonTypeLookup.DefaultValueFor(typeName, typeArguments, false));
        }

        // Names and values pair by position, one value per name, so the two joined lists line up.
        line = LineScanner.Indentation(line) + string.Join(", ", names) + " = " + string.Join(", ", assigned);
    }

    /// <summary>
    /// A statement that goes on in the next code line (the line ends with an operator, or the next one starts with one,
    /// outside any open bracket, which Python would continue by itself) is joined to that line, which the pass reads next;
    /// the line's <paramref name="comment"/> goes with it. <paramref name="currentLineIndex"/> becomes the index of the joined
    /// line. False if the statement ends on this line.
    /// </summary>
    public static bool HandleMultiLineStatement(string line, List<string> lines, ref int currentLineIndex, string comment)
    {
        string code = line.Trim();
        // Block headers, explicit backslash continuations, comments and imports never join the
        // next line.
        if (code.Length == 0 || code.EndsWith(':') || code.EndsWith('\\') || CommentParsing.IsCommentLine(code) || code.StartsWith('#')
                || code.StartsWith("from ", StringComparison.Ordinal) || code.StartsWith("import ", StringComparison.Ordinal))
            return false;

        // With no code line after this one, the statement cannot continue.
        int nextIndex = BlockFinder.NextCodeLineIndex(lines, currentLineIndex + 1, true);
        if (nextIndex == -1)
            return false;

        string nextCode = lines[nextIndex].Trim();
        if (!EndsWithOperator(code) && !StartsWithOperator(nextCode))
            return false;

        // An unclosed bracket already makes Python continue the line, so nothing is joined.
        if (BracketMatcher.NestingDepth(code, code.Length) > 0)
            return false;

        // No space goes before a leading '.', so "a" followed by ".b()" becomes "a.b()".
        string joined = LineScanner.Indentation(line) + code + (nextCode.StartsWith('.') ? "" : " ") + nextCode;
        if (comment.Length > 0)
        {
            // Python has no comment inside a line. When the next line has its own comment, this
            // one goes on a line of its own above it, and the insert moves the target down by one.
            if (CommentsConverter.IndexOfLineComment(nextCode) == -1)
            {
                joined += " " + LineComments.Marker + comment;
            }
            else
            {
                lines.Insert(nextIndex, LineScanner.Indentation(line) + LineComments.Marker + comment);
                nextIndex++;
            }
        }

        // The joined line takes the next line's place. The index moves there, so a statement
        // running over three lines joins again when that line is read.
        lines[nextIndex] = joined;
        currentLineIndex = nextIndex;
        return true;
    }

    private static int NameIndex(string codeLine, int index, string memberName)
    {
        if (memberName.Length == 0 || index < 0)
            return -1;

        // Starting one before index lets the first search begin at index itself.
        int position = index - 1;
        while ((position = LineScanner.IndexOf(codeLine, memberName, position + 1, true)) > -1)
        {
            int end = position + memberName.Length;
            bool startsWord = position == 0 || !IdentifierScanning.IsIdentifierChar(codeLine[position - 1]);
            bool endsWord = end >= codeLine.Length || !IdentifierScanning.IsIdentifierChar(codeLine[end]);
            // Only a whole word counts: "Add" does not match inside "AddRange".
            if (startsWord && endsWord)
                return position;
        }

        return -1;
    }

    private static bool EndsWithOperator(string code)
    {
        // Code is never empty here. A trailing "++" or "--" ends a statement, and an operator
        // character inside a literal does not count.
        char last = code[code.Length - 1];
        if (",.=+-*/%&|^<?".IndexOf(last) > -1)
            return !code.EndsWith("++", StringComparison.Ordinal) && !code.EndsWith("--", StringComparison.Ordinal) && !LineScanner.IsInsideLiteral(code, code.Length - 1);

        string lastWord = IdentifierScanning.IdentifierBefore(code, -1);
        // The word operators count only as a separate word that is not the whole line.
        return (lastWord == "and" || lastWord == "or" || lastWord == "not") && code.Length > lastWord.Length && !IdentifierScanning.IsIdentifierChar(code[code.Length - lastWord.Length - 1]);
    }

    private static bool StartsWithOperator(string code)
    {
        foreach (string start in ContinuingStarts)
        {
            // A line starting with ".." is not taken as a member access.
            if (StringExtensions.StartsWithOrdinal(code, start) && !StringExtensions.StartsWithOrdinal(code, ".."))
                return true;
        }

        return false;
    }
}
