using System.Text;

/// <summary>
/// Statement conversion. Static: one C# statement through the main pass, a member header through the header converter,
/// and the final pass's rewrites of the statements that are still C#-shaped (control statement headers, increments,
/// conditional and logical operators, object creation). An instance describes how the arguments of a call are converted:
/// how many it needs and where a params array starts.
/// </summary>
internal sealed class StatementConverter
{
    /// <summary>
    /// A statement starting with one of these words loses its trailing ';'.
    /// </summary>
    private static readonly string[] KeywordStatements = { "return", "break", "continue", "raise", "pass", "yield" };

    /// <summary>Words after which a '!' is the negation of what follows, not a null-forgiving '!'.</summary>
    private static readonly HashSet<string> WordsBeforeOperand = new HashSet<string>(StringComparer.Ordinal)
    {
        "if", "elif", "while", "return", "and", "or", "not", "else", "in", "is", "yield", "await", "lambda", "assert", "case", "when"
    };

    /// <summary>
    /// The argument conversion of a call of <paramref name="name"/>: only the required argument count and the position of
    /// the params array matter; the call shape's other facts do not change how its arguments are converted.
    /// </summary>
    public StatementConverter(string name, bool hasInitializer, bool isProperty, bool isIndexer, int minimumArguments, int paramsIndex,
        bool hasParamArray, bool isStatic, bool isAbstract)
    {
        MinimumArguments = minimumArguments;
        ParamsIndex = paramsIndex;
    }

    /// <summary>The number of arguments a call must pass.</summary>
    public int MinimumArguments { get; }

    /// <summary>The index of the params array parameter; -1 if there is none.</summary>
    public int ParamsIndex { get; }

    /// <summary>
    /// A missing params array is stored as -1, so any index from 0 upward counts.
    /// </summary>
    public bool HasParams => ParamsIndex > -1;

    /// <summary>
    /// Converts one C# statement with the main pass, as a statement nested in the line being converted, and returns the
    /// Python lines. <paramref name="inBlock"/> tells whether the statement is inside a method body;
    /// <paramref name="converter"/> is the main-pass converter whose state applies (a fresh one when null).
    /// </summary>
    public static string Convert(string statement, bool inBlock, LineConverter converter, bool resetIndent)
    {
        LineConverter lineConverter = converter ?? new LineConverter();
        // The method-body flag is restored in finally, so a nested conversion leaves the shared
        // converter unchanged even when it throws.
        bool wasInBlock = lineConverter._g2339;
        lineConverter.SetStartsInMethodBody(inBlock);

        StringBuilder output = new StringBuilder();
        string line = statement;
        // The statement is converted as a one-entry list, so ConvertLine cannot read any other
        // lines.
        List<string> lines = new List<string> { statement };
        int lineIndex = 0;
        try
        {
            lineConverter.ConvertLine(ref line, lines, ref lineIndex, output, true, resetIndent, "");
        }
        finally
        {
            lineConverter.SetStartsInMethodBody(wasInBlock);
        }

        return output.ToString();
    }

    /// <summary>Converts the header of a method, property, indexer, operator or constructor (see <see cref="MemberHeaderConverter"/>).</summary>
    public static void ConvertDeclaration(ref string header, string memberName, string containingTypeName, bool isOperator, bool isInterfaceMember,
        bool isAbstractMember, bool isAutoProperty, bool isExternMember, out BlockType blockType, StringBuilder notesOutput, List<string> lines,
        int lineIndex, bool trackVariables, out ReturnTypeInfo returnTypeInfo, bool forcePublicAccessors, ConversionContext context, bool isConstructor)
        => MemberHeaderConverter.ConvertHeader(ref header, memberName, containingTypeName, isOperator, isInterfaceMember, isAbstractMember, isAutoProperty,
            isExternMember, out blockType, notesOutput, lines, lineIndex, trackVariables, out returnTypeInfo, forcePublicAccessors, context, isConstructor);

    /// <summary>
    /// Finishes the header of a control statement: "else if" becomes "elif", "catch (T e)" becomes "except T as e",
    /// "foreach (var x in items)" becomes "for x in items", a condition wrapped in parentheses loses them, a header gets its
    /// ':' and a keyword statement ("break;", "return;") loses its ';'.
    /// </summary>
    public static void ConvertControlStatements(ref string line)
    {
        string indentation = LineScanner.Indentation(line);
        string statement = line.Trim();
        if (statement.Length == 0)
            return;

        // "else if" is folded into "elif" before the switch so it takes the condition branch:
        // "else if (x)" ends as "elif x:".
        if (StartsWithWord(statement, "else") && StartsWithWord(statement.Substring(4).TrimStart(), "if"))
            statement = "elif" + statement.Substring(4).TrimStart().Substring(2);

        string keyword = IdentifierScanning.IdentifierAt(statement, 0);
        switch (keyword)
        {
            case "else":
            case "try":
            case "finally":
                // Only a bare keyword gets ':'. "else:" or anything longer is left as it is.
                if (statement == keyword)
                    statement += ":";
                break;

            case "catch":
                statement = ConvertCatchHeader(statement);
                break;

            case "foreach":
                statement = ConvertForEachHeader(statement);
                break;

            case "if":
            case "elif":
            case "while":
                statement = ConvertConditionHeader(statement, keyword);
                break;

            default:
                // For example, "return x;" becomes "return x".
                if (Array.IndexOf(KeywordStatements, keyword) > -1 && statement.EndsWith(';'))
                    statement = statement.TrimEnd(';').TrimEnd();
                break;
        }

        line = indentation + statement;
    }

    /// <summary>Rewrites an increment or decrement statement ("i++", "--count") as an augmented assignment ("i += 1").</summary>
    public static void ConvertIncrementOperators(ref string line)
    {
        string statement = line.Trim().TrimEnd(';').TrimEnd();
        // Needs at least the two-character operator plus a one-character operand.
        if (statement.Length < 3)
            return;

        // The postfix form is checked first. "i++" and "++i" both become "i += 1", since a
        // standalone statement discards the result.
        string operation = statement.Substring(statement.Length - 2);
        string operand;
        if (operation == "++" || operation == "--")
        {
            operand = statement.Substring(0, statement.Length - 2).Trim();
        }
        else
        {
            operation = statement.Substring(0, 2);
            if (operation != "++" && operation != "--")
                return;
            operand = statement.Substring(2).Trim();
        }

        if (IsAssignable(operand))
        {
            line = LineScanner.Indentation(line) + operand + " " + operation[0] + "= 1";
        }
        else if (LineScanner.IndexOf(operand, operation, 0, true) == -1 && operand.Length > 0)
        {
            // The statement is left unchanged and only a note is added.
            ConversionNotes.Add(IssueID.AssignmentsWithinExpressionsNotConverted);
        }
    }

    /// <summary>Rewrites conditional operators ("c ? a : b") as conditional expressions ("a if c else b").</summary>
    public static void ConvertConditionalOperators(ref string line) => common.TernaryCorrection(ref line);

    /// <summary>
    /// Rewrites the logical operators: "&amp;&amp;" as "and", "||" as "or", a prefix "!" as "not"; a postfix (null-forgiving) "!"
    /// is dropped.
    /// </summary>
    public static void ConvertLogicalOperators(ref string line)
    {
        // Fast exit when none of the three operator characters occurs.
        if (line.IndexOf('&') == -1 && line.IndexOf('|') == -1 && line.IndexOf('!') == -1)
            return;

        // Characters inside literals are copied unchanged, so "&&" or "!" in a string stays.
        bool[] literal = LineScanner.LiteralMask(line);
        StringBuilder result = new StringBuilder(line.Length + 8);
        bool changed = false;
        int i = 0;
        while (i < line.Length)
        {
            char c = line[i];
            char next = i + 1 < line.Length ? line[i + 1] : '\0';
            if (!literal[i] && c == '&' && next == '&')
            {
                result.Append(" and ");
                i += 2;
                changed = true;
                continue;
            }

            if (!literal[i] && c == '|' && next == '|')
            {
                result.Append(" or ");
                i += 2;
                changed = true;
                continue;
            }

            // "!=" is a comparison and passes through unchanged.
            if (!literal[i] && c == '!' && next != '=')
            {
                char previous = LineScanner.PreviousNonSpaceChar(line, i - 1);
                // A '!' after ')', ']' or a non-keyword identifier follows an operand, so it is
                // null-forgiving and dropped. "x!.Length" becomes "x.Length", while "return !x"
                // becomes "return not x".
                bool afterOperand = previous == ')' || previous == ']'
                    || (IdentifierScanning.IsIdentifierChar(previous) && !WordsBeforeOperand.Contains(IdentifierScanning.IdentifierBefore(line, i - 1)));
                if (afterOperand)
                {
                    ConversionNotes.Add(IssueID.NullForgivingOperator);
                }
                else
                {
                    // A space is added unless the output already ends in whitespace or '(', so "if
                    // (!x)" becomes "if (not x)".
                    if (result.Length > 0 && !char.IsWhiteSpace(result[result.Length - 1]) && result[result.Length - 1] != '(')
                        result.Append(' ');
                    result.Append("not ");
                }

                i++;
                changed = true;
                continue;
            }

            result.Append(c);
            i++;
        }

        if (!changed)
            return;

        line = result.ToString();
        // The inserted operators carry padding spaces. Runs of whitespace and spaces just inside
        // parentheses are collapsed, so "a && b" ends as "a and b".
        LineScanner.CollapseWhiteSpace(ref line);
        line = LineScanner.ReplaceOutsideLiterals(line, "( ", "(", true, true);
        line = LineScanner.ReplaceOutsideLiterals(line, " )", ")", true, true);
    }

    /// <summary>
    /// Rewrites object and array creation: "new Foo&lt;int&gt;(x)" becomes "Foo(x)", "new int[] { 1, 2 }" and "new[] { 1, 2 }"
    /// become "[1, 2]", and "new int[n]" becomes a list of n default values.
    /// </summary>
    public static void ConvertObjectCreation(ref string line)
    {
        int newIndex = -1;
        while ((newIndex = LineScanner.IndexOfWord(line, "new", newIndex + 1, true)) > -1)
        {
            if (AppCore._g63)
                return;

            int afterNew = newIndex + "new".Length;
            char next = LineScanner.NextNonSpaceChar(line, afterNew);
            // "new[]" is checked before the whitespace test because '[' may directly follow "new".
            if (next == '[')
            {
                ConvertImplicitArray(ref line, newIndex);
                continue;
            }

            // A type name must be separated from "new" by whitespace, so "new(" is skipped.
            if (afterNew >= line.Length || !char.IsWhiteSpace(line[afterNew]))
                continue;

            string typeName = IdentifierScanning.QualifiedIdentifierAt(line, afterNew);
            if (typeName.Length == 0)
                continue;

            // Finds where the type name starts after any spaces following "new".
            int typeStart = line.IndexOf(typeName, afterNew, StringComparison.Ordinal);
            int position = typeStart + typeName.Length;
            int typeArgumentsStart = -1;
            int typeArgumentsEnd = -1;
            if (LineScanner.NextNonSpaceChar(line, position) == '<')
            {
                typeArgumentsStart = line.IndexOf('<', position);
                typeArgumentsEnd = BracketMatcher.FindTypeArgumentsClose(line, typeArgumentsStart);
                if (typeArgumentsEnd == -1)
                    continue;
                position = typeArgumentsEnd + 1;
            }

            char afterType = LineScanner.NextNonSpaceChar(line, position);
            if (afterType == '(')
            {
                int openParen = line.IndexOf('(', position);
                int closeParen = BracketMatcher.FindClose(line, openParen);
                // Creations with an object initializer after the arguments, or with an unmatched
                // '(', are left unchanged.
                if (closeParen == -1 || LineScanner.NextNonSpaceChar(line, closeParen + 1) == '{')
                    continue;

                // Drops "new" and any type arguments and keeps the argument list: "new
                // List<int>(x)" becomes "List(x)".
                line = line.Substring(0, newIndex) + typeName + line.Substring(openParen);
            }
            else if (afterType == '[')
            {
                ConvertArrayCreation(ref line, newIndex, typeName, line.IndexOf('[', position));
            }
        }
    }

    private static void ConvertImplicitArray(ref string line, int newIndex)
    {
        int openBracket = line.IndexOf('[', newIndex);
        int closeBracket = BracketMatcher.FindClose(line, openBracket);
        // Only empty brackets qualify, commas allowed. "new[] { 1, 2 }" becomes "[1, 2]".
        if (closeBracket == -1 || BracketMatcher.Contents(line, openBracket, closeBracket).Trim(',', ' ').Length > 0)
            return;

        ReplaceInitializer(ref line, newIndex, closeBracket + 1);
    }

    private static void ConvertArrayCreation(ref string line, int newIndex, string typeName, int openBracket)
    {
        int closeBracket = BracketMatcher.FindClose(line, openBracket);
        if (closeBracket == -1)
            return;

        string size = BracketMatcher.TrimmedContents(line, openBracket, closeBracket);
        if (LineScanner.NextNonSpaceChar(line, closeBracket + 1) == '{')
        {
            ReplaceInitializer(ref line, newIndex, closeBracket + 1);
            return;
        }

        // Only a single non-empty size is converted. "[a, b]" and jagged "[n][]" stay as they are.
        if (size.Length == 0 || LineScanner.SplitOutsideLiterals(size, ',', false).Count != 1 || LineScanner.NextNonSpaceChar(line, closeBracket + 1) == '[')
            return;

        // A compound size is parenthesized to keep precedence: "new int[n + 1]" becomes "[0] * (n
        // + 1)".
        string sizeOperand = IdentifierScanning.IsIdentifierOrDottedName(size) || int.TryParse(size, out _) ? size : "(" + size + ")";
        // For example, "new bool[3]" becomes "[False] * 3".
        line = line.Substring(0, newIndex) + "[" + DefaultValue(typeName) + "] * " + sizeOperand + line.Substring(closeBracket + 1);
    }

    /// <summary>Replaces "new ...[] { a, b }" (from newIndex, the initializer's '{' at or after searchFrom) by "[a, b]".</summary>
    private static void ReplaceInitializer(ref string line, int newIndex, int searchFrom)
    {
        if (LineScanner.NextNonSpaceChar(line, searchFrom) != '{')
            return;

        int openBrace = line.IndexOf('{', searchFrom);
        int closeBrace = BracketMatcher.FindClose(line, openBrace);
        if (closeBrace == -1)
            return;

        string elements = BracketMatcher.TrimmedContents(line, openBrace, closeBrace);
        // For example, "new int[] { 1, 2 }" becomes "[1, 2]". The elements are copied as text.
        line = line.Substring(0, newIndex) + "[" + elements + "]" + line.Substring(closeBrace + 1);
    }

    private static string DefaultValue(string typeName)
    {
        switch (typeName)
        {
            case "bool":
            case "Boolean":
            case "System.Boolean":
                return "False";
            case "float":
            case "double":
            case "Single":
            case "Double":
            case "System.Single":
            case "System.Double":
                return "0.0";
            case "sbyte":
            case "byte":
            case "short":
            case "ushort":
            case "int":
            case "uint":
            case "long":
            case "ulong":
            case "decimal":
            case "Int16":
            case "Int32":
            case "Int64":
            case "System.Int16":
            case "System.Int32":
            case "System.Int64":
            case "Decimal":
            case "System.Decimal":
                return "0";
            case "char":
            case "Char":
            case "System.Char":
                return "'\\0'";
            default:
                // Any type not listed defaults to None.
                return "None";
        }
    }

    private static string ConvertCatchHeader(string statement)
    {
        string header = statement.TrimEnd(':').TrimEnd();
        string rest = header.Substring("catch".Length).Trim();
        // A bare "catch" becomes "except:".
        if (rest.Length == 0)
            return "except:";

        if (rest[0] != '(')
            return statement;

        int closeParen = BracketMatcher.FindClose(rest, 0);
        if (closeParen == -1)
            return statement;

        // Text after the parentheses is a filter, which is dropped from the header and noted.
        if (rest.Substring(closeParen + 1).Trim().Length > 0)
            ConversionNotes.Add(IssueID.CatchFilter);

        string declaration = BracketMatcher.TrimmedContents(rest, 0, closeParen);
        int space = declaration.LastIndexOf(' ');
        // A type without a variable name, as in "catch (IOException)", becomes "except
        // IOException:".
        if (space == -1)
            return "except " + declaration + ":";

        return "except " + declaration.Substring(0, space).Trim() + " as " + declaration.Substring(space + 1).Trim() + ":";
    }

    private static string ConvertForEachHeader(string statement)
    {
        string header = statement.TrimEnd(':').TrimEnd();
        int openParen = header.IndexOf('(');
        int closeParen = BracketMatcher.FindClose(header, openParen);
        // The header must end at the loop's closing parenthesis, otherwise it is returned
        // unchanged.
        if (openParen == -1 || closeParen != header.Length - 1)
            return statement;

        string loop = BracketMatcher.TrimmedContents(header, openParen, closeParen);
        int inIndex = LineScanner.IndexOfWord(loop, "in", 0, true);
        if (inIndex == -1)
            return statement;

        string variable = loop.Substring(0, inIndex).Trim();
        // A deconstruction is reduced to its names. Otherwise the last word is kept, so "var x"
        // gives "x".
        if (variable.Length > 0 && variable[variable.Length - 1] == ')' && variable.IndexOf('(') > -1)
            variable = DeconstructionTargets(variable);
        else if (variable.IndexOf(' ') > -1)
            variable = variable.Substring(variable.LastIndexOf(' ') + 1);

        // inIndex + 2 skips the word "in".
        return "for " + variable + " in " + loop.Substring(inIndex + 2).Trim() + ":";
    }

    /// <summary>Reduces a deconstruction ("var (a, b)", "(int a, string b)") to its target names ("(a, b)").</summary>
    internal static string DeconstructionTargets(string variable)
    {
        int open = variable.IndexOf('(');
        List<string> names = new List<string>();
        foreach (string element in LineScanner.SplitOutsideLiterals(variable.Substring(open + 1, variable.Length - open - 2), ',', true))
            names.Add(element.EndsWith(")") && element.IndexOf('(') > -1 ? DeconstructionTargets(element) : element.Substring(element.LastIndexOf(' ') + 1));

        return "(" + string.Join(", ", names) + ")";
    }

    private static string ConvertConditionHeader(string statement, string keyword)
    {
        string condition = statement.Substring(keyword.Length).Trim();
        bool hasColon = condition.EndsWith(':');
        if (hasColon)
            condition = condition.Substring(0, condition.Length - 1).TrimEnd();

        if (condition.Length == 0)
            return statement;

        // Outer parentheses are removed only when they wrap the whole condition, so "(a) && (b)"
        // keeps them.
        if (condition[0] == '(' && BracketMatcher.FindClose(condition, 0) == condition.Length - 1)
            condition = condition.Substring(1, condition.Length - 2).Trim();
        else if (!hasColon && condition.EndsWith(';'))
            return statement;

        return keyword + " " + condition + ":";
    }

    private static bool StartsWithWord(string text, string word)
    {
        // Matches only a whole word, so "elsewhere" does not start with "else".
        return text.StartsWith(word, StringComparison.Ordinal) && (text.Length == word.Length || !IdentifierScanning.IsIdentifierChar(text[word.Length]));
    }

    /// <summary>True for a variable, member or element that can be assigned ("i", "this.count", "items[i]").</summary>
    private static bool IsAssignable(string operand)
    {
        // The '@' prefix is ignored only for the identifier-start check.
        string name = operand.TrimStart('@');
        if (name.Length == 0 || !IdentifierScanning.IsIdentifierStart(name[0]))
            return false;

        int i = 0;
        while (i < operand.Length)
        {
            char c = operand[i];
            if (IdentifierScanning.IsIdentifierChar(c) || c == '.' || c == '@')
            {
                i++;
            }
            else if (c == '[' || c == '(')
            {
                int close = BracketMatcher.FindClose(operand, i);
                if (close == -1)
                    return false;
                i = close + 1;
            }
            else
            {
                return false;
            }
        }

        // A trailing ')' means a call result, which cannot be assigned. "Next()" is rejected while
        // "items[i]" is accepted.
        return operand[operand.Length - 1] != ')';
    }
}
