using System.Text;

/// <summary>
/// Expressions and statements of the line being converted: the operands beside an operator, the parts of type names,
/// calls and object creations after a name, the next code line, and statements placed before or after the line.
/// </summary>
internal static class LineExpressions
{
    private const string OperatorCharacters = "=<>!?&|+-*/%^:~";

    private static readonly HashSet<string> SequenceConstructedCollections = new HashSet<string>
    {
        "List", "HashSet", "SortedSet", "Queue", "Stack", "LinkedList", "Collection", "ObservableCollection", "ReadOnlyCollection",
        "ConcurrentBag", "ConcurrentQueue", "ConcurrentStack", "BlockingCollection"
    };

    private static readonly HashSet<string> SequenceMethods = new HashSet<string>
    {
        "AddRange", "InsertRange", "Concat", "Union", "Intersect", "Except", "SequenceEqual", "Zip", "UnionWith", "IntersectWith",
        "ExceptWith", "SymmetricExceptWith", "SetEquals", "IsSubsetOf", "IsSupersetOf", "IsProperSubsetOf", "IsProperSupersetOf", "Overlaps"
    };

    /// <summary>Whether the generic collection type of this name is constructed from a sequence of its element type.</summary>
    public static bool IsSequenceConstructedCollection(string typeName) => SequenceConstructedCollections.Contains(TypeNameParser.GetNonGenericName(typeName));

    /// <summary>Whether the generic method of this name takes a sequence of its type argument.</summary>
    public static bool TakesSequenceOfTypeArgument(string methodName) => SequenceMethods.Contains(IdentifierScanning.IdentifierBefore(methodName, -1));

    /// <summary>
    /// The index of the '{' that opens the initializer of the object or array creation whose <c>new</c> is at <paramref name="newIndex"/>
    /// (after the type, the constructor arguments and array sizes); -1 if it has no initializer.
    /// </summary>
    public static int InitializerOpenIndex(string line, int newIndex)
    {
        int position = SkipSpaces(line, newIndex + "new".Length);
        // "new {" and "new[]" have no type name, so reading a type is skipped for them.
        if (position < line.Length && line[position] != '{' && line[position] != '[')
        {
            int typeEnd = TypeNameParser.ReadType(line, position);
            // Nothing readable as a type after "new" means this is not a creation with an
            // initializer.
            if (typeEnd == position)
                return -1;
            position = SkipSpaces(line, typeEnd);
        }
        // Argument lists and array sizes may follow each other, and each group is skipped to its
        // matching bracket. Example: "new Foo(a) { X = 1 }" with new at 0 has "(a)" from 7 to 9,
        // and the '{' at 11 is returned.
        while (position < line.Length && (line[position] == '(' || line[position] == '['))
        {
            int close = BracketMatcher.FindClose(line, position);
            if (close == -1)
                return -1;
            position = SkipSpaces(line, close + 1);
        }
        return position < line.Length && line[position] == '{' ? position : -1;
    }

    /// <summary>
    /// The index of the '(' of the call whose name <paramref name="identifier"/> starts at <paramref name="identifierIndex"/>, after any type
    /// arguments (returned in <paramref name="typeArguments"/>); -1 if the name is not called.
    /// </summary>
    public static int CallArgumentsOpen(string code, int identifierIndex, string identifier, out string typeArguments)
    {
        typeArguments = "";
        int position = identifierIndex + identifier.Length;
        char next = LineScanner.NextNonSpaceChar(code, position);
        if (next == '<')
        {
            // Only white space lies between position and the '<' that NextNonSpaceChar saw, so
            // IndexOf finds that same '<'.
            int open = code.IndexOf('<', position);
            int close = BracketMatcher.FindTypeArgumentsClose(code, open);
            if (close == -1)
                return -1;
            // Both angle brackets are kept, e.g. "<int>".
            typeArguments = code.Substring(open, 1 + close - open);
            position = close + 1;
            next = LineScanner.NextNonSpaceChar(code, position);
        }
        // As with '<', the first '(' from position is the one just seen.
        return next == '(' ? code.IndexOf('(', position) : -1;
    }

    public static void SplitGenericType(string type, out string name, out string typeArguments) => TypeNameParser.SplitGenericType(type, out name, out typeArguments);

    public static void SplitType(string type, out string typeName, out string typeArguments, out string arraySuffix) => Extract.SplitType(type, out typeName, out typeArguments, out arraySuffix);

    public static int NextCodeLine(System.Collections.Generic.List<string> lines, int startIndex) => Extract.NextCodeLine(lines, startIndex);

    /// <summary>The first code line at or after <paramref name="startIndex"/>; with <paramref name="skipDirectives"/> preprocessor lines are skipped too.</summary>
    public static int NextCodeLineIndex(System.Collections.Generic.List<string> lines, int startIndex, bool skipDirectives) => BlockFinder.NextCodeLineIndex(lines, startIndex, skipDirectives);

    /// <summary>
    /// Whether the object creation at <paramref name="newIndex"/> (its arguments open at <paramref name="argumentsOpen"/>) is followed by a
    /// member access, as in <c>new Foo().Bar()</c> or <c>(new Foo()).Bar</c>: the parentheses around the creation and the white space
    /// before the '.' are removed, and the creation spans <paramref name="expressionStart"/> to <paramref name="expressionEnd"/> (its ')'),
    /// the '.' following at once.
    /// </summary>
    public static bool IsCreationFollowedByMemberAccess(ref string line, ref int newIndex, ref int argumentsOpen, out int expressionStart, out int expressionEnd)
    {
        expressionStart = -1;
        expressionEnd = -1;
        int closeParen = BracketMatcher.FindClose(line, argumentsOpen);
        if (closeParen == -1)
            return false;

        int next = SkipSpaces(line, closeParen + 1);
        // White space before "new" is skipped to see whether a '(' wraps the creation.
        int previous = newIndex - 1;
        while (previous >= 0 && char.IsWhiteSpace(line[previous]))
            previous--;
        // The wrapper is dropped only when the '(' before "new" matches the ')' right after the
        // creation's own ')', and a '.' follows that wrapper.
        if (next < line.Length && line[next] == ')' && previous >= 0 && line[previous] == '(' && BracketMatcher.FindClose(line, previous) == next)
        {
            int afterWrapper = SkipSpaces(line, next + 1);
            if (afterWrapper < line.Length && line[afterWrapper] == '.')
            {
                // The later ')' is removed first so that the index of the '(' stays valid. Every
                // index held here lies between the two removed characters, so each shifts left by
                // exactly one.
                line = line.Remove(next, 1).Remove(previous, 1);
                newIndex--;
                argumentsOpen--;
                closeParen--;
                next = SkipSpaces(line, closeParen + 1);
            }
        }
        // ".." after the creation is a range operator, not a member access.
        if (next >= line.Length || line[next] != '.' || (next + 1 < line.Length && line[next + 1] == '.'))
            return false;
        // White space between the ')' and the '.' is cut, so the '.' always sits at expressionEnd
        // + 1.
        if (next > closeParen + 1)
            line = line.Remove(closeParen + 1, next - closeParen - 1);
        expressionStart = newIndex;
        expressionEnd = closeParen;
        return true;
    }

    /// <summary>The operand that ends just before <paramref name="index"/>.</summary>
    public static string OperandBefore(string text, int index, Precedence precedence) => Extract.Before(text, index, precedence);

    /// <summary>The operand that begins just after <paramref name="index"/>.</summary>
    public static string OperandAfter(string text, int index, Precedence precedence) => Extract.After(text, index, precedence);

    /// <summary>Whether the statement declares local variables; <paramref name="isTupleVariable"/> tells whether the type is a tuple.</summary>
    public static bool IsVariableDeclaration(string statement, out bool isTupleVariable) => DeclarationParsing.IsVariableDeclaration(statement, out isTupleVariable);

    public static string Unwrap(string expression) => Extract.Unwrap(expression);

    /// <summary>Whether the expression is more than one operand (so it needs parentheses inside a larger expression).</summary>
    public static bool IsCompound(string expression)
    {
        string text = expression.Trim();
        // The first operand is read from the start. If it is not the whole trimmed text, something
        // follows it. Empty or blank text is never compound.
        return text.Length > 0 && Extract.After(text, -1, Precedence.None).Trim() != text;
    }

    /// <summary>The kind of statement the line begins, which says where a statement taken out of it can go.</summary>
    public static BlockType StatementKind(string line) => Extract.DetectQualified(line);

    public static void Copyright_LorriVik_g1806(ref string line, BlockType kind, StringBuilder output, string statement, System.Collections.Generic.List<string> lines, int lineIndex, out bool inserted, LineConverter converter, string loopStatement, string variable)
        => Extract.InsertStatementBefore(ref line, kind, output, statement, lines, lineIndex, out inserted, converter, loopStatement, variable);

    public static void _g1807(ref string line, BlockType kind, System.Collections.Generic.List<string> lines, int lineIndex, string statement, ref bool inserted, bool intoBody)
        => Extract.InsertStatementAfter(ref line, kind, lines, lineIndex, statement, ref inserted, intoBody);

    /// <summary>The dotted name of the namespaces and types on the stack, outermost first.</summary>
    public static string DottedName(System.Collections.Generic.Stack<string> enclosingNames)
    {
        // Stack.ToArray lists the top (innermost) name first, so the array is reversed. Pushing
        // "A", "B", "C" gives "A.B.C".
        string[] names = enclosingNames.ToArray();
        Array.Reverse(names);
        return string.Join(".", names);
    }

    /// <summary>Whether the character belongs to an operator (so a following '=' is part of a compound operator).</summary>
    public static bool IsOperatorChar(char c) => OperatorCharacters.IndexOf(c) > -1;

    private static int SkipSpaces(string text, int index)
    {
        while (index < text.Length && char.IsWhiteSpace(text[index]))
            index++;
        return index;
    }
}
