/// <summary>
/// Type tests made Python in the final pass: <c>x is Foo</c> is <c>isinstance(x, Foo)</c>, <c>x is not Foo</c> is
/// <c>not isinstance(x, Foo)</c>, <c>x is Foo f</c> is <c>isinstance(f := x, Foo)</c>, a constant or relational pattern
/// (<c>x is 0</c>, <c>x is > 5</c>) a comparison, and <c>typeof(int)</c> is <c>int</c>. An "is" followed by a name that
/// is no type is Python's identity test, which earlier passes write, and stays.
/// </summary>
internal static class TypeCheckConverter
{
    /// <summary>
    /// Names are matched without type arguments or a "System." prefix. All integer widths map to
    /// int, so the Python test cannot tell them apart.
    /// </summary>
    private static readonly Dictionary<string, string> PythonTypes = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["bool"] = "bool", ["Boolean"] = "bool",
        ["byte"] = "int", ["sbyte"] = "int", ["short"] = "int", ["ushort"] = "int", ["int"] = "int", ["uint"] = "int",
        ["long"] = "int", ["ulong"] = "int", ["nint"] = "int", ["nuint"] = "int", ["Byte"] = "int", ["SByte"] = "int",
        ["Int16"] = "int", ["UInt16"] = "int", ["Int32"] = "int", ["UInt32"] = "int", ["Int64"] = "int", ["UInt64"] = "int",
        ["BigInteger"] = "int",
        ["float"] = "float", ["double"] = "float", ["decimal"] = "float", ["Single"] = "float", ["Double"] = "float", ["Decimal"] = "float",
        ["string"] = "str", ["String"] = "str", ["char"] = "str", ["Char"] = "str",
        ["object"] = "object", ["Object"] = "object",
        ["List"] = "list", ["IList"] = "list", ["ArrayList"] = "list", ["Array"] = "list",
        ["Dictionary"] = "dict", ["IDictionary"] = "dict", ["Hashtable"] = "dict", ["SortedDictionary"] = "dict",
        ["HashSet"] = "set", ["ISet"] = "set", ["SortedSet"] = "set",
        ["Exception"] = "Exception", ["Type"] = "type"
    };

    /// <summary>
    /// The two-character operators come first, so "&lt;=" is not read as '&lt;' followed by "= 5".
    /// </summary>
    private static readonly string[] RelationalOperators = { "<=", ">=", "<", ">" };

    /// <summary>Converts the <c>is</c> tests and <c>typeof</c> expressions of the line (a code line without its comment).</summary>
    public static void Convert(ref string line)
    {
        if (line.TrimStart().StartsWith('#'))
            return;

        ConvertTypeOf(ref line);

        int isIndex = -1;
        // After a replacement the search resumes at its start, so the rest of the line is still
        // scanned.
        while ((isIndex = LineScanner.IndexOfWord(line, "is", isIndex + 1, true)) > -1)
        {
            // Checked once per test, so a long line stops early when the conversion is cancelled.
            if (AppCore.CancelRequested)
                return;

            int patternStart = isIndex + "is".Length;
            bool negated = false;
            string rest = line.Substring(patternStart).TrimStart();
            if (LineScanner.OccursAt(rest, 0, "not ", false, true))
            {
                negated = true;
                rest = rest.Substring("not".Length).TrimStart();
            }

            // "is None" and "is not None" are already Python and stay. The check on rest[4] keeps
            // a name such as "NoneType" from matching.
            if (LineScanner.OccursAt(rest, 0, "None", false, true) && (rest.Length == 4 || !IdentifierScanning.IsIdentifierChar(rest[4])))
                continue;

            // The left operand stops at operators binding looser than shifts, so in "a == b is
            // Foo" only "b" is tested.
            string left = LogicalOperands.TraverseLeft(line, isIndex, Precedence.BitShifts);
            string operand = left.Trim();
            if (operand.Length == 0)
                continue;

            // Rest is a trimmed suffix of line, so it starts at line.Length - rest.Length.
            int patternIndex = line.Length - rest.Length;
            if (!TryConvertPattern(line, patternIndex, operand, negated, out string replacement, out int patternEnd))
                continue;

            // Leading white space of the operand stays in front of the replacement.
            int start = isIndex - left.Length;
            while (start < isIndex && char.IsWhiteSpace(line[start]))
                start++;
            line = line.Substring(0, start) + replacement + line.Substring(patternEnd);
            isIndex = start;
        }
    }

    /// <summary>The Python test for the pattern at <paramref name="patternIndex"/>; false (with a note) for a pattern Python has no test for.</summary>
    private static bool TryConvertPattern(string line, int patternIndex, string operand, bool negated, out string replacement, out int patternEnd)
    {
        replacement = "";
        patternEnd = patternIndex;

        foreach (string relational in RelationalOperators)
        {
            if (LineScanner.OccursAt(line, patternIndex, relational, false, true))
            {
                // Traversal starts on the operator's last character, so value keeps its leading
                // space and its length gives the end: "x is >= 5" ends after "5".
                string value = LogicalOperands.TraverseRight(line, patternIndex + relational.Length - 1, Precedence.UnaryOps);
                if (value.Trim().Length == 0)
                    return false;
                patternEnd = patternIndex + relational.Length + value.Length;
                string comparison = operand + " " + relational + " " + value.Trim();
                // Negation wraps the comparison: "x is not > 5" gives "not (x > 5)".
                replacement = negated ? "not (" + comparison + ")" : comparison;
                // Every branch refuses a pattern that goes on with "and" or "or".
                return !EndsInCombinator(line, patternEnd);
            }
        }

        if (patternIndex >= line.Length)
            return false;

        char first = line[patternIndex];
        // Property, positional, list and var patterns have no Python test. The note records them
        // and the line stays.
        if (first == '{' || first == '(' || first == '[' || LineScanner.OccursAt(line, patternIndex, "var ", false, true))
        {
            ConversionNotes.Add(IssueID.IsOperatorUnsupportedPattern);
            return false;
        }

        if (first == '"' || first == '\'' || first == '-' || char.IsDigit(first) || IsConstantWord(line, patternIndex))
        {
            // Starting one character back makes the traversal include the constant's first
            // character, so "x is -1" gives "x == -1".
            string constant = LogicalOperands.TraverseRight(line, patternIndex - 1, Precedence.UnaryOps);
            patternEnd = patternIndex + constant.Length;
            replacement = operand + (negated ? " != " : " == ") + constant.Trim();
            return !EndsInCombinator(line, patternEnd);
        }

        string type = TypeNameParser.GetTypeAt(line, patternIndex);
        if (type.Length == 0)
            return false;

        patternEnd = line.IndexOf(type, patternIndex, StringComparison.Ordinal) + type.Length;
        // An enum member is compared by value: "x is Color.Red" gives "x == Color.Red".
        if (IsConstant(type))
        {
            replacement = operand + (negated ? " != " : " == ") + type;
            return !EndsInCombinator(line, patternEnd);
        }

        string designation = IdentifierScanning.IdentifierAt(line, patternEnd);
        // These words follow a plain type test, not a designation, so "x is Foo and y" declares no
        // variable.
        if (designation.Length > 0 && designation != "and" && designation != "or" && designation != "if" && designation != "else")
        {
            // A designation on a negated pattern gets a note and no change.
            if (negated)
            {
                ConversionNotes.Add(IssueID.IsOperatorPatternVariable);
                return false;
            }

            patternEnd = line.IndexOf(designation, patternEnd, StringComparison.Ordinal) + designation.Length;
            // The walrus binds the variable inside the test, so "x is Foo f" gives "isinstance(f
            // := x, Foo)".
            replacement = "isinstance(" + designation + " := " + operand + ", " + PythonType(type) + ")";
            return !EndsInCombinator(line, patternEnd);
        }

        // Anything that is no type is an identity test an earlier pass wrote ("a is b"), and it
        // stays.
        if (!IsTestedType(type))
            return false;

        replacement = (negated ? "not " : "") + "isinstance(" + operand + ", " + PythonType(type) + ")";
        return !EndsInCombinator(line, patternEnd);
    }

    /// <summary>
    /// A type that "is" tests against: a built-in type, a constructed or array type, or a type of the converted code or of
    /// the libraries. Anything else after "is" is a Python identity test that an earlier pass wrote ("a is b").
    /// </summary>
    private static bool IsTestedType(string type)
    {
        TypeNameParser.SplitTypeName(type, out string name, out string typeArguments, out string suffix);
        if (typeArguments.Length > 0 || suffix.Length > 0)
            return true;

        string plain = name.StartsWith("global::", StringComparison.Ordinal) ? name.Substring("global::".Length) : name;
        // A built-in name counts as a type unless the converted code has a variable of that name.
        if (PythonTypes.ContainsKey(plain.StartsWith("System.", StringComparison.Ordinal) ? TypeNameParser.GetUnqualifiedName(plain) : plain))
            return !CSharpToPythonLogic.UserSymbolTable.Instance.IsVariable(plain);

        return IsKnownType(plain);
    }

    /// <summary>A pattern combined with "and"/"or" goes on past the converted part (C# 9 pattern combinators): not converted.</summary>
    private static bool EndsInCombinator(string line, int patternEnd)
    {
        string nextWord = IdentifierScanning.IdentifierAt(line, patternEnd);
        if (nextWord != "and" && nextWord != "or")
            return false;

        int afterWord = line.IndexOf(nextWord, patternEnd, StringComparison.Ordinal) + nextWord.Length;
        char next = LineScanner.NextNonSpaceChar(line, afterWord);
        // After "and" or "or", a relational or property pattern, "not", or other punctuation
        // continues the pattern. A name, a call or a string starts an ordinary operand.
        bool isPattern = next == '<' || next == '>' || next == '{' || LineScanner.OccursAt(line, afterWord, "not ", true, true)
            || (next != '\0' && !IdentifierScanning.IsIdentifierChar(next) && next != '(' && next != '"' && next != '\'');
        if (isPattern)
            ConversionNotes.Add(IssueID.IsOperatorUnsupportedPattern);
        return isPattern;
    }

    private static bool IsConstantWord(string line, int index)
    {
        string word = IdentifierScanning.IdentifierAt(line, index);
        return word == "True" || word == "False" || word == "None";
    }

    /// <summary>A qualified name whose qualifier is a type and whose last part is no type: an enum member or constant ("Color.Red").</summary>
    private static bool IsConstant(string name)
    {
        string qualifier = TypeNameParser.GetQualifier(name);
        // A generic name is never a constant.
        if (qualifier.Length == 0 || name.IndexOf('<') > -1)
            return false;
        // "Color.Red" qualifies when Color is a known type and Color.Red itself is not.
        return IsKnownType(qualifier) && !IsKnownType(name);
    }

    private static bool IsKnownType(string name)
    {
        return TypeRegistry.Instance.FindType(name, 0) != null || LibraryTypes.Instance.TypeExists(name, 0);
    }

    /// <summary>"typeof(List&lt;int&gt;)" becomes "list", "typeof(Foo)" becomes "Foo".</summary>
    private static void ConvertTypeOf(ref string line)
    {
        int index = -1;
        while ((index = LineScanner.IndexOfWord(line, "typeof", index + 1, true)) > -1)
        {
            if (LineScanner.NextNonSpaceChar(line, index + "typeof".Length) != '(')
                continue;

            int openParen = line.IndexOf('(', index + "typeof".Length);
            int closeParen = BracketMatcher.FindClose(line, openParen);
            // With an unbalanced parenthesis, the rest of the line stays as written.
            if (closeParen == -1)
                return;

            string type = BracketMatcher.TrimmedContents(line, openParen, closeParen);
            if (type.Length == 0)
                continue;

            line = line.Substring(0, index) + PythonType(type) + line.Substring(closeParen + 1);
        }
    }

    /// <summary>The Python type that a C# type is tested against: the built-in type, or the class name without type arguments.</summary>
    private static string PythonType(string type)
    {
        TypeNameParser.SplitTypeName(type, out string name, out _, out string suffix);
        // Every array type is a list: "int[]" gives "list".
        if (suffix.StartsWith('['))
            return "list";

        string plain = name.StartsWith("global::", StringComparison.Ordinal) ? name.Substring("global::".Length) : name;
        string simple = plain.StartsWith("System.", StringComparison.Ordinal) ? TypeNameParser.GetUnqualifiedName(plain) : plain;
        if (PythonTypes.TryGetValue(simple, out string pythonType))
            return pythonType;
        // A qualified name ending in a mapped name maps too, unless the converted code declares
        // that type. "Collections.Generic.List" gives "list", while a declared "App.List" stays.
        if (PythonTypes.TryGetValue(TypeNameParser.GetUnqualifiedName(plain), out pythonType) && TypeRegistry.Instance.FindType(plain, 0) == null)
            return pythonType;
        return plain;
    }
}
