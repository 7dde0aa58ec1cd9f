using System.Text;

/// <summary>
/// Rewrites of the first pass that bring C# constructs into the forms the later passes convert to Python: anonymous
/// methods become lambdas, target-typed expressions get their type, literals lose what Python reads differently; and
/// the line and operand look-ups the pass uses.
/// </summary>
internal static class ConvertToDestinationLanguage
{
    /// <summary>
    /// These words can stand where a type would stand before a name and '='. Taking one as a type
    /// would give forms like default(var).
    /// </summary>
    private static readonly HashSet<string> NonTypeWords = new HashSet<string>(StringComparer.Ordinal)
    {
        "var", "dynamic", "return", "yield", "await", "throw", "out", "ref", "in", "is", "as", "case", "else", "new",
        "goto", "using", "const", "static", "readonly", "this", "base", "params", "when", "where", "select", "let"
    };

    /// <summary>
    /// Accessor bodies such as get =&gt; value are not lambda statements.
    /// </summary>
    private static readonly HashSet<string> AccessorWords = new HashSet<string>(StringComparer.Ordinal) { "get", "set", "init", "add", "remove" };

    public static string GetLeftOperand(string line, int operatorIndex, SmartBoundaryOptions options) => LogicalOperands.TraverseLeft(line, operatorIndex, options);

    public static string GetRightOperand(string line, int operatorEnd, SmartBoundaryOptions options) => LogicalOperands.TraverseRight(line, operatorEnd, options);

    /// <summary>The index of the first line at or after <paramref name="startIndex"/> that holds code or a directive; -1 if none.</summary>
    public static int NextCodeLineIndex(List<string> lines, int startIndex) => BlockFinder.NextCodeLineIndex(lines, startIndex, false);

    /// <summary>
    /// The index of the first line at or after <paramref name="startIndex"/> that holds code (blank, comment and ignored lines
    /// are passed over, and preprocessor directives too with <paramref name="skipDirectives"/>); -1 if none.
    /// </summary>
    public static int NextNonEmptyLineIndex(List<string> lines, int startIndex, bool skipDirectives) => BlockFinder.NextCodeLineIndex(lines, startIndex, skipDirectives);

    /// <summary>
    /// Looks for the preprocessor directive <paramref name="directive"/> ("#endif"; spaces after the '#' allowed) in the
    /// <paramref name="count"/> lines from <paramref name="startIndex"/>. With <paramref name="lastOccurrence"/> the last one
    /// is found, otherwise the first; with <paramref name="stopAtCode"/> the search ends at the first code line.
    /// </summary>
    public static bool FindDirective(List<string> lines, string directive, int startIndex, int count, bool lastOccurrence, bool stopAtCode, out int index)
    {
        index = -1;
        int end = Math.Min(lines.Count, startIndex + count);
        for (int i = Math.Max(startIndex, 0); i < end; i++)
        {
            string text = lines[i].Trim();
            if (text.StartsWith('#'))
            {
                // Spaces are removed so that "# endif" matches. The next character must not
                // continue the word, so "#if" does not match "#ifdef".
                string compact = StringExtensions.RemoveSpaces(text);
                if (StringExtensions.StartsWithOrdinal(compact, directive) && (compact.Length == directive.Length || !IdentifierScanning.IsIdentifierChar(compact[directive.Length])))
                {
                    index = i;
                    if (!lastOccurrence)
                        return true;
                }
            }
            else if (stopAtCode && text.Length > 0 && text != "ignore" && !CommentParsing.IsCommentLine(text))
            {
                break;
            }
        }

        // With lastOccurrence, the index keeps moving to each later match.
        return index > -1;
    }

    /// <summary>
    /// Whether the '?' at <paramref name="questionIndex"/> is a conditional operator rather than the mark of a nullable type:
    /// an expression follows it up to its ':', with no assignment, ',' or ';' in between.
    /// </summary>
    public static bool IsConditionalOperator(string line, int questionIndex) => ConditionalColonIndex(line, questionIndex) > -1;

    /// <summary>The index of the ':' of the conditional operator whose '?' is at <paramref name="questionIndex"/>; -1 if that '?' is no conditional operator.</summary>
    public static int ConditionalColonIndex(string line, int questionIndex)
    {
        if (questionIndex < 0 || questionIndex >= line.Length || line[questionIndex] != '?')
            return -1;

        char next = LineScanner.NextNonSpaceChar(line, questionIndex + 1);
        // These following characters mark a nullable type or a null operator, not a conditional:
        // int?), T?>, a?.b, a??b, int? ,.
        if (next == '\0' || next == ')' || next == ']' || next == '>' || next == ',' || next == ';' || next == ':' || next == '.' || next == '?')
            return -1;

        bool[] literal = LineScanner.LiteralMask(line);
        int depth = 0;
        int nestedConditionals = 0;
        // Brackets nest. A closer at depth 0 means the '?' sat inside brackets that closed before
        // any ':' appeared.
        for (int i = questionIndex + 1; i < line.Length; i++)
        {
            if (literal[i])
                continue;

            char c = line[i];
            char following = i + 1 < line.Length ? line[i + 1] : '\0';
            switch (c)
            {
                case '(':
                case '[':
                case '{':
                    depth++;
                    break;
                case ')':
                case ']':
                case '}':
                    if (depth == 0)
                        return -1;
                    depth--;
                    break;
                case ',':
                case ';':
                    if (depth == 0)
                        return -1;
                    break;
                case '=':
                    // A bare '=' at depth 0 is an assignment, as in int? x = 1. ==, =>, <=, >= and
                    // != do not end the scan.
                    if (depth == 0 && following != '=' && following != '>' && !IsComparisonBefore(line, i))
                        return -1;
                    if (following == '=' || following == '>')
                        i++;
                    break;
                case '?':
                    // ??, ?. and ?[ are skipped. Each nested '?' at depth 0 takes one ':' first,
                    // so a ? b ? c : d : e gives the second ':'.
                    if (following == '?' || following == '.' || following == '[')
                        i++;
                    else if (depth == 0)
                        nestedConditionals++;
                    break;
                case ':':
                    // '::' is an alias qualifier, not the conditional's colon.
                    if (following == ':')
                    {
                        i++;
                        break;
                    }
                    if (depth == 0)
                    {
                        if (nestedConditionals == 0)
                            return i;
                        nestedConditionals--;
                    }
                    break;
            }
        }

        return -1;
    }

    /// <summary>
    /// Anonymous methods whose body starts on the line become lambdas: <c>delegate (int x) { ... }</c> gives
    /// <c>(int x) =&gt; { ... }</c> and <c>delegate { ... }</c> gives <c>() =&gt; { ... }</c>.
    /// </summary>
    public static void ConvertAnonymousMethods(ref string line)
    {
        const string Keyword = "delegate";
        int index = -1;
        while ((index = LineScanner.IndexOfWord(line, Keyword, index + 1, true)) > -1)
        {
            if (AppCore.IsCancelled)
                return;

            // @delegate is an identifier, not the keyword.
            if (index > 0 && line[index - 1] == '@')
                continue;

            int afterKeyword = index + Keyword.Length;
            char next = LineScanner.NextNonSpaceChar(line, afterKeyword);
            if (next == '{')
            {
                // delegate { gives () => {. The search then goes on past this point.
                line = StringExtensions.ReplaceRange(line, index, Keyword.Length, "() =>");
            }
            else if (next == '(')
            {
                int openParen = line.IndexOf('(', afterKeyword);
                int closeParen = BracketMatcher.FindClose(line, openParen);
                // An anonymous method whose body does not start on this line is left unchanged.
                if (closeParen == -1 || LineScanner.NextNonSpaceChar(line, closeParen + 1) != '{')
                    continue;

                string parameters = line.Substring(openParen, closeParen + 1 - openParen);
                line = line.Substring(0, index) + parameters + " =>" + line.Substring(closeParen + 1);
            }
        }
    }

    /// <summary>
    /// For a snippet: whether the line is a lambda expression on its own (<c>x =&gt; x * 2</c>, <c>(a, b) =&gt; a + b</c>) with
    /// its body complete on the line. Such a line is a statement as it stands, so it gets the ';' that ends a statement.
    /// </summary>
    public static bool ConvertLambdaStatement(ref string line)
    {
        string code = line.Trim();
        int arrow = LineScanner.IndexOfToken(code, "=>", 0, true);
        // An arrow at position 0 has no parameters, so it is not a lambda statement.
        if (arrow < 1)
            return false;

        string parameters = code.Substring(0, arrow).Trim();
        foreach (string modifier in new[] { "async ", "static " })
        {
            if (StringExtensions.StartsWithOrdinal(parameters, modifier))
                parameters = parameters.Substring(modifier.Length).TrimStart();
        }

        // Accepted forms are a single undotted name that is not an accessor word, or one bracket
        // group spanning the whole list. (a, b) passes, while (a) + (b) and Foo.Bar do not.
        bool isParameterList = IdentifierScanning.IsIdentifierOrDottedName(parameters) && parameters.IndexOf('.') == -1 && !AccessorWords.Contains(parameters)
            || parameters.StartsWith('(') && BracketMatcher.FindClose(parameters, 0) == parameters.Length - 1;
        if (!isParameterList)
            return false;

        string body = code.Substring(arrow + "=>".Length).Trim();
        // A block body or unbalanced brackets means the lambda continues on later lines.
        if (body.Length == 0 || body.StartsWith('{') || !BracketMatcher.AreBracketsBalanced(code))
            return false;

        if (!code.EndsWith(';'))
            line = line.TrimEnd() + ";";

        return true;
    }

    /// <summary>
    /// Target-typed expressions in a declaration with an explicit type take that type: <c>List&lt;int&gt; a = new();</c>
    /// gives <c>List&lt;int&gt; a = new List&lt;int&gt;();</c> and <c>int x = default;</c> gives <c>int x = default(int);</c>
    /// (also for parameters with a default value and for property initializers).
    /// </summary>
    public static void ConvertExpressions(ref string line)
    {
        if (line.IndexOf('=') == -1)
            return;

        int equalsIndex = -1;
        while ((equalsIndex = LineScanner.IndexOfToken(line, "=", equalsIndex + 1, true)) > -1)
        {
            if (AppCore.IsCancelled)
                return;

            int valueStart = SkipSpaces(line, equalsIndex + 1);
            // Only new( is target-typed, so new T( is left alone. default must end the value, so
            // default(int) is not converted again.
            bool isNew = IsWordAt(line, valueStart, "new") && LineScanner.NextNonSpaceChar(line, valueStart + "new".Length) == '(';
            bool isDefault = !isNew && IsWordAt(line, valueStart, "default") && IsValueEnd(line, valueStart + "default".Length);
            if (!isNew && !isDefault)
                continue;

            string typeName = DeclaredTypeBefore(line, equalsIndex);
            if (typeName.Length == 0)
                continue;

            if (isNew)
            {
                int openParen = line.IndexOf('(', valueStart + "new".Length);
                // '?' is trimmed because a nullable type cannot follow new: List<int>? a = new();
                // gives new List<int>().
                line = line.Substring(0, valueStart) + "new " + typeName.TrimEnd('?') + line.Substring(openParen);
            }
            else
            {
                // The type keeps its '?', so int? x = default; gives default(int?), which is null
                // rather than 0.
                line = StringExtensions.ReplaceRange(line, valueStart, "default".Length, "default(" + typeName + ")");
            }
        }
    }

    /// <summary>
    /// Literals in the forms that mean the same in Python: digit separators are dropped from numbers, a variable-length
    /// <c>\x</c> escape (<c>"\x41"</c>, <c>"\x4142"</c>) becomes the fixed-length <c>\u</c> escape, and <c>\e</c> becomes <c>\u001b</c>.
    /// </summary>
    public static void ConvertLiterals(ref string line)
    {
        // Without '_' or '\' there is no separator or escape to convert.
        if (line.IndexOf('_') == -1 && line.IndexOf('\\') == -1)
            return;

        StringBuilder result = new StringBuilder(line.Length + 8);
        int i = 0;
        while (i < line.Length)
        {
            int literalEnd = LineScanner.ClosingDelimiterIndex(line, i);
            if (literalEnd > -1)
            {
                string literal = line.Substring(i, literalEnd + 1 - i);
                result.Append(HasEscapes(literal) ? ConvertEscapes(literal) : literal);
                i = literalEnd + 1;
                continue;
            }

            char c = line[i];
            // A digit that continues an identifier (x1_2) or follows a '.' does not start a
            // number; the number it belongs to was read whole already.
            if (char.IsAsciiDigit(c) && (i == 0 || !IdentifierScanning.IsIdentifierChar(line[i - 1]) && line[i - 1] != '.'))
            {
                int end = NumberEnd(line, i);
                result.Append(line, i, end - i);
                // Only the span just appended is touched: 1_000_000 gives 1000000, and underscores
                // elsewhere on the line stay.
                result.Replace("_", "", result.Length - (end - i), end - i);
                i = end;
                continue;
            }

            result.Append(c);
            i++;
        }

        line = result.ToString();
    }

    private static bool IsComparisonBefore(string line, int equalsIndex)
    {
        char previous = equalsIndex > 0 ? line[equalsIndex - 1] : '\0';
        return previous == '=' || previous == '!' || previous == '<' || previous == '>';
    }

    private static int SkipSpaces(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
            index++;

        return index;
    }

    private static bool IsWordAt(string text, int index, string word)
    {
        if (!LineScanner.OccursAt(text, index, word, false, true))
            return false;

        int after = index + word.Length;
        return after >= text.Length || !IdentifierScanning.IsIdentifierChar(text[after]);
    }

    private static bool IsValueEnd(string text, int index)
    {
        char next = LineScanner.NextNonSpaceChar(text, index);
        return next == '\0' || next == ';' || next == ',' || next == ')';
    }

    /// <summary>
    /// The type of the declaration whose '=' is at <paramref name="equalsIndex"/> ("Type name =", or a property
    /// "Type Name { get; set; } ="); "" when the text before the '=' is no declaration with an explicit type.
    /// </summary>
    private static string DeclaredTypeBefore(string line, int equalsIndex)
    {
        int nameEnd = equalsIndex - 1;
        while (nameEnd >= 0 && char.IsWhiteSpace(line[nameEnd]))
            nameEnd--;

        // For a property initializer, the { get; set; } part is stepped over to reach the name.
        if (nameEnd >= 0 && line[nameEnd] == '}')
        {
            int openBrace = BracketMatcher.FindOpen(line, nameEnd);
            // A brace at index 0 leaves nothing before it to be a name.
            if (openBrace < 1)
                return "";

            nameEnd = openBrace - 1;
            while (nameEnd >= 0 && char.IsWhiteSpace(line[nameEnd]))
                nameEnd--;
        }

        int nameStart = nameEnd;
        while (nameStart >= 0 && IdentifierScanning.IsIdentifierChar(line[nameStart]))
            nameStart--;

        if (nameStart == nameEnd)
            return "";

        int typeEnd = nameStart;
        while (typeEnd >= 0 && char.IsWhiteSpace(line[typeEnd]))
            typeEnd--;

        // A type needs whitespace before the name unless it ends in '>', ']' or '?', as in
        // List<int>a, int[]a and int?a.
        if (typeEnd < 0 || (typeEnd == nameStart && line[typeEnd] != '>' && line[typeEnd] != ']' && line[typeEnd] != '?'))
            return "";

        int typeStart = typeEnd;
        while (typeStart >= 0)
        {
            char c = line[typeStart];
            if (IdentifierScanning.IsIdentifierChar(c) || c == '.' || c == '?')
            {
                typeStart--;
            }
            else if (c == '>' || c == ']' || c == ')')
            {
                // Type arguments, array ranks and tuple types are walked as one unit:
                // Dictionary<string, int>, (int, string).
                int open = c == '>' ? BracketMatcher.FindTypeArgumentsOpen(line, typeStart) : BracketMatcher.FindOpen(line, typeStart);
                if (open < 0)
                    return "";

                typeStart = open - 1;
            }
            else
            {
                break;
            }
        }

        string typeName = line.Substring(typeStart + 1, typeEnd - typeStart).Trim();
        // The type must start with an identifier or '(' (a tuple) and must not be a keyword. For
        // example, return x = new() gives no type.
        if (typeName.Length == 0 || !(IdentifierScanning.IsIdentifierStart(typeName[0]) || typeName[0] == '(') || NonTypeWords.Contains(typeName))
            return "";

        return typeName;
    }

    private static bool HasEscapes(string literal)
    {
        if (literal.IndexOf('\\') == -1)
            return false;

        int quote = literal.IndexOfAny(new[] { '"', '\'' });
        // Verbatim (@) and raw (""") strings have no escapes, so they are copied as they are.
        if (quote < 0 || literal.Substring(0, quote).IndexOf('@') > -1)
            return false;

        return !StringExtensions.StartsWithOrdinal(literal.Substring(quote), "\"\"\"");
    }

    private static string ConvertEscapes(string literal)
    {
        StringBuilder result = new StringBuilder(literal.Length + 8);
        int i = 0;
        while (i < literal.Length)
        {
            char c = literal[i];
            if (c != '\\' || i + 1 >= literal.Length)
            {
                result.Append(c);
                i++;
                continue;
            }

            char escape = literal[i + 1];
            if (escape == 'x')
            {
                int digits = 0;
                while (digits < 4 && i + 2 + digits < literal.Length && Uri.IsHexDigit(literal[i + 2 + digits]))
                    digits++;

                if (digits > 0)
                {
                    result.Append("\\u").Append(literal.Substring(i + 2, digits).PadLeft(4, '0'));
                    i += 2 + digits;
                    continue;
                }
            }
            else if (escape == 'e')
            {
                // \e is the escape character, U+001B.
                result.Append("\\u001b");
                i += 2;
                continue;
            }

            // Other escapes are copied in pairs, so "\\x41" keeps its text.
            result.Append(c).Append(escape);
            i += 2;
        }

        return result.ToString();
    }

    /// <summary>The index just past the numeric literal that starts at <paramref name="start"/>.</summary>
    private static int NumberEnd(string line, int start)
    {
        bool isHex = start + 1 < line.Length && line[start] == '0' && (line[start + 1] == 'x' || line[start + 1] == 'X');
        int i = start;
        while (i < line.Length)
        {
            char c = line[i];
            // Identifier characters cover digits, suffixes, hex letters and '_'.
            if (IdentifierScanning.IsIdentifierChar(c))
                i++;
            else if (c == '.' && i + 1 < line.Length && char.IsAsciiDigit(line[i + 1]))
                i++;
            else if ((c == '+' || c == '-') && !isHex && (line[i - 1] == 'e' || line[i - 1] == 'E') && i + 1 < line.Length && char.IsAsciiDigit(line[i + 1]))
                i++;
            else
                break;
        }

        return i;
    }
}
