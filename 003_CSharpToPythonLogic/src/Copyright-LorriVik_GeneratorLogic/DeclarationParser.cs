using CSharpToPythonConvert;

/// <summary>
/// Reads the declarations that the analysis passes and the symbol table meet: what kind of line a declaration is, the names,
/// types, modifiers, type parameters, base types, parameters and accessors it declares.
/// </summary>
internal static class DeclarationParser
{
    private static readonly string[] TypeKeywords = { "class", "struct", "interface", "enum", "record" };

    private static readonly HashSet<string> StatementKeywords = new HashSet<string>
    {
        "if", "else", "for", "foreach", "while", "do", "switch", "return", "throw", "try", "catch", "finally", "lock", "yield",
        "await", "break", "continue", "goto", "checked", "unchecked", "fixed", "unsafe"
    };

    /// <summary>
    /// The kind of declaration on the line (see <see cref="LogicHeaders.GetLineType"/>); a line that is no declaration (a statement)
    /// is <see cref="LogicalLineType.None"/>.
    /// </summary>
    public static LogicalLineType ClassifyLine(string line, bool hasBlock, string typeName, bool isInsideType, out bool hasTupleType)
    {
        LogicalLineType kind = LogicHeaders.GetLineType(line, hasBlock, typeName, isInsideType, out hasTupleType);
        // A line that GetLineType classes as MethodLogic is reported as None, so it is handled as
        // a statement.
        return kind == LogicalLineType.MethodLogic ? LogicalLineType.None : kind;
    }

    public static bool IsAutoProperty(string line) => LogicHeaders.IsAutoPropertyDeclaration(line);

    /// <summary>Whether the declaration ends with ';' (no body: abstract, interface, extern or partial member, or a field).</summary>
    public static bool IsBodyless(string line) => CommentParsing.SplitComments(line, out _).EndsWith(';');

    public static bool IsStatic(string line) => LogicHeaders.IsStatic(line);

    /// <summary>Whether <c>static</c> is one of the declaration's modifiers (not a word of its parameters, initializer or body).</summary>
    public static bool HasStaticModifier(string declaration)
    {
        // Only the head before the parameter list, '{' or '=' is searched, so "Func<int> f =
        // static () => 1;" has no static modifier.
        return LineScanner.IndexOfWord(GetDeclarationHead(declaration), "static", 0, true) > -1;
    }

    /// <summary>The declared type of a member ("" for <c>void</c>).</summary>
    public static string GetTypeText(string line) => LogicHeaders.GetReturnType(line);

    public static string GetReturnType(string declaration) => LogicHeaders.GetReturnType(declaration);

    public static void GetTypeParameters(string header, out List<string> typeParameters, out Dictionary<string, List<string>> constraints)
        => LogicHeaders.GetTypeParametersAndConstraints(header, out typeParameters, out constraints);

    /// <summary>The type parameter list (<c>&lt;T&gt;</c>) of a delegate or method declaration; "".</summary>
    public static string GetTypeParameterList(string declaration) => LogicHeaders.GetTypeParametersBeforeLastParameterList(declaration);

    /// <summary>
    /// The base types of a type header: the base class (classes only) with its type arguments, the implemented interfaces
    /// (null when the header names no base type) and the parameters of a primary constructor (null when there is none).
    /// </summary>
    public static void GetInheritance(string header, TypeKind kind, out string baseTypeName, out List<TypeReference> interfaces, out string baseTypeArguments, out List<string> baseTypeArgumentList, out List<string> primaryParameters)
    {
        primaryParameters = null;
        interfaces = null;
        string text = CommentParsing.SplitComments(header, out _).Trim();
        // Text from the '{' onward and a trailing ';' are cut, so "class A : B {" and "record
        // R(int X);" are read alike.
        int braceIndex = LineScanner.IndexOf(text, '{', 0);
        if (braceIndex > -1)
            text = text.Substring(0, braceIndex).TrimEnd();
        text = text.TrimEnd(';').TrimEnd();

        string typeName = kind == TypeKind.InterfaceType ? LogicHeaders.GetInterfaceName(text) : kind == TypeKind.DotNetStructType ? LogicHeaders.GetStructName(text) : LogicHeaders.GetClassName(text);
        int nameIndex = typeName.Length > 0 ? LineScanner.IndexOfWord(text, typeName, 0, true) : -1;
        if (nameIndex > -1)
        {
            int afterName = nameIndex + typeName.Length;
            // A type parameter list is stepped over to reach a primary constructor, as in "record
            // Pair<T>(T A, T B)". A close index of -1 makes afterName 0, which the next check
            // rejects.
            if (LineScanner.NextNonSpaceChar(text, afterName) == '<')
                afterName = BracketMatcher.FindTypeArgumentsClose(text, text.IndexOf('<', afterName)) + 1;
            if (afterName > 0 && LineScanner.NextNonSpaceChar(text, afterName) == '(')
            {
                int openParen = text.IndexOf('(', afterName);
                int closeParen = BracketMatcher.FindClose(text, openParen);
                if (closeParen > -1)
                {
                    string parameters = BracketMatcher.Contents(text, openParen, closeParen).Trim();
                    // Empty parentheses give an empty list, not null, so "record R()" has a
                    // primary constructor with no parameters.
                    primaryParameters = parameters.Length > 0 ? LineScanner.SplitOutsideLiterals(parameters, ',', true) : new List<string>();
                    // The parameter list is cut out so the base list is read without it: "record
                    // R(int X) : B" becomes "record R : B".
                    text = text.Substring(0, openParen).TrimEnd() + text.Substring(closeParen + 1);
                }
            }
        }
        // Base constructor arguments such as the "(X)" in ": B(X)" would otherwise be read as part
        // of the base type.
        text = RemoveBaseArguments(text);

        TypeDeclarationKind declarationKind = kind == TypeKind.InterfaceType ? TypeDeclarationKind.Interface : kind == TypeKind.DotNetStructType ? TypeDeclarationKind.Structure : TypeDeclarationKind.Class;
        LogicHeaders.GetBaseTypes(text, declarationKind, out baseTypeName, out _, out baseTypeArguments, out baseTypeArgumentList, out List<string> interfaceTexts);
        // A header with no base type leaves interfaces null rather than empty.
        if (interfaceTexts == null)
            return;
        interfaces = new List<TypeReference>();
        foreach (string interfaceText in interfaceTexts)
        {
            TypeNameParser.SplitGenericType(interfaceText, out string interfaceName, out string typeArguments);
            string resolvedName = LogicHeaders.GetResolvedTypeName(interfaceName);
            // The resolved name is kept without type arguments. The arguments come from the name
            // as written.
            if (resolvedName.Length > 0)
                TypeNameParser.SplitGenericType(resolvedName, out resolvedName, out _);
            interfaces.Add(new TypeReference(TypeNameParser.GetNonGenericName(interfaceName), interfaceName, resolvedName, typeArguments));
        }
    }

    /// <summary>The modifiers of a type header: the words before its <c>class</c>, <c>struct</c>, <c>interface</c>, <c>enum</c> or <c>record</c> keyword.</summary>
    public static string GetTypeModifiers(string header)
    {
        string text = CommentParsing.SplitComments(header, out _).Trim();
        // Attributes are removed first so that a keyword inside them, or their brackets, does not
        // end up among the modifiers.
        if (text.StartsWith('['))
            CSToPyLogic.RemoveAttributes(ref text, out _);
        int keywordIndex = -1;
        // The earliest keyword wins, so "public record class R" gives "public" and not "public
        // record".
        foreach (string keyword in TypeKeywords)
        {
            int index = LineScanner.IndexOfWord(text, keyword, 0, true);
            if (index > -1 && (keywordIndex == -1 || index < keywordIndex))
                keywordIndex = index;
        }
        if (keywordIndex > -1)
        {
            string modifiers = text.Substring(0, keywordIndex);
            LineScanner.CollapseWhiteSpace(ref modifiers);
            return modifiers.Trim();
        }
        return "";
    }

    public static string GetClassName(string header) => LogicHeaders.GetClassName(header);

    public static string GetStructName(string header) => LogicHeaders.GetStructName(header);

    public static string GetInterfaceName(string header) => LogicHeaders.GetInterfaceName(header);

    /// <summary>The name of an enum header (<c>Color</c> in <c>public enum Color : byte {</c>).</summary>
    public static string GetEnumName(string header)
    {
        string text = CommentParsing.SplitComments(header, out _);
        int braceIndex = LineScanner.IndexOf(text, '{', 0);
        // Cutting at '{' keeps the enum's members out of the name search.
        return LogicHeaders.GetNameBeforeColon(braceIndex > -1 ? text.Substring(0, braceIndex) : text);
    }

    public static string GetDelegateName(string declaration) => LogicHeaders.GetMethodNameBeforeLastParameterList(declaration);

    /// <summary>The namespace name of a namespace declaration (block or file-scoped).</summary>
    public static string GetNamespaceName(string line) => LogicHeaders.GetNamespaceName(CommentParsing.SplitComments(line, out _)).TrimEnd(';', '{', ' ');

    public static string GetAccessModifier(string declaration) => LogicHeaders.GetAccessModifier(declaration);

    public static string GetMemberName(string declaration) => LogicHeaders.GetName(declaration);

    public static string GetPropertyName(string declaration) => LogicHeaders.GetName(declaration);

    /// <summary>The name of a method and, for an explicit interface implementation, the interface it implements.</summary>
    public static string GetMethodName(string declaration, out bool isQualified, out string explicitInterfaceName) => LogicHeaders.GetName(declaration, out isQualified, out explicitInterfaceName);

    public static bool IsEventLine(string line) => LogicHeaders.IsEventDeclaration(line);

    public static void ParseEvent(string declaration, out string eventName, out string eventType) => LogicHeaders.GetEventDeclarationParts(declaration, out eventName, out eventType);

    public static bool IsIndexer(string declaration) => LogicHeaders.IsIndexer(declaration);

    /// <summary>Whether the declaration has a modifier the conversion does not support: <c>unsafe</c>, or an instance increment or compound assignment operator.</summary>
    public static bool IsUnsupportedModifier(string declaration)
    {
        return LineScanner.IndexOfWord(declaration, "unsafe", 0, true) > -1 || LogicHeaders.IsIncrementOperatorDeclaration(declaration) || LogicHeaders.IsCompoundAssignmentOperatorDeclaration(declaration);
    }

    /// <summary>Whether the declaration's signature cannot be converted: a tuple return type or a ref return.</summary>
    public static bool IsUnsupportedSignature(string declaration)
    {
        return LogicHeaders.IsParameterListAfterFirstParentheses(declaration) || LogicHeaders.IsRefDeclaration(declaration);
    }

    /// <summary>Whether the operator declaration has a Python equivalent (an implicit conversion has none).</summary>
    public static bool IsSupportedOperator(string declaration)
    {
        return LineScanner.IndexOfWord(declaration, "implicit", 0, true) == -1 && Operators.GetLogicalOperationType(declaration) != LogicalOperationType.OpNotConverted;
    }

    public static void ReportUnsupportedOperator(string declaration) => ConversionNotes.Add(IssueID.OperatorOverloadNotConverted, declaration.Trim());

    /// <summary>Whether the method's body is an expression after "=&gt;" on the line (and no block follows the line).</summary>
    public static bool IsExpressionBodiedMethod(string line, bool hasBlock)
    {
        // A block on the following lines means a block body, not an expression body.
        if (hasBlock)
            return false;
        string code = CommentParsing.SplitComments(line, out _);
        int arrowIndex = LineScanner.IndexOfToken(code, "=>", 0, true);
        int parenIndex = IndexOfParameterList(code);
        // The arrow must come after the parameter list. "int X => F(a);" is a property, since
        // IndexOfParameterList gives -1 for it.
        return arrowIndex > -1 && parenIndex > -1 && parenIndex < arrowIndex;
    }

    /// <summary>Whether the event declaration is followed by the block of a lambda ("=&gt;") on the next lines.</summary>
    public static bool IsExpressionBodiedEvent(string line, bool hasBlock)
    {
        return hasBlock && LineScanner.IndexOfToken(CommentParsing.SplitComments(line, out _), "=>", 0, true) > -1;
    }

    /// <summary>
    /// Counts the parameters of a method (or, with <paramref name="isIndexer"/>, an indexer): <paramref name="requiredCount"/> without
    /// default values or <c>params</c>, <paramref name="count"/> in all.
    /// </summary>
    public static void CountParameters(string declaration, bool isIndexer, out int requiredCount, out int count)
    {
        requiredCount = 0;
        count = 0;
        string parameters = "";
        if (isIndexer)
        {
            // The list starts at the '[' after "this", so "int this[int i, int j = 0]" gives a
            // required count of 1 and a count of 2.
            int thisIndex = LineScanner.IndexOf(declaration, "this[", 0, true);
            if (thisIndex > -1)
                parameters = BracketMatcher.Contents(declaration, thisIndex + "this".Length);
        }
        else
        {
            int parenIndex = IndexOfParameterList(declaration);
            if (parenIndex > -1)
                parameters = BracketMatcher.Contents(declaration, parenIndex);
        }
        if (parameters.Trim().Length == 0)
            return;
        foreach (string part in LineScanner.SplitOutsideLiterals(parameters, ',', true))
        {
            string parameter = part;
            // Attributes are removed first so that an '=' in an attribute argument does not make
            // the parameter optional.
            if (parameter.StartsWith('['))
                AttributeParsing.RemoveAttributes(ref parameter);
            count++;
            if (LineScanner.IndexOfToken(parameter, "=", 0, true) == -1 && LineScanner.IndexOfWord(parameter, "params", 0, true) == -1)
                requiredCount++;
        }
    }

    /// <summary>Whether the line starts a type declaration (class, struct, interface, enum, record, delegate or namespace).</summary>
    public static bool IsTypeHeader(string line)
    {
        string code = CommentParsing.SplitComments(line, out _).Trim();
        if (code.StartsWith('['))
            CSToPyLogic.RemoveAttributes(ref code, out _);
        // A namespace counts as a type header here.
        if (LineScanner.OccursAt(code, 0, "namespace ", false, true))
            return true;
        if (LogicHeaders.IsClassHeader(code) || LogicHeaders.IsStructureHeader(code) || LogicHeaders.IsInterfaceHeader(code) || LogicHeaders.IsEnumHeader(code) || LogicHeaders.IsRecordHeader(code, !code.EndsWith(';')))
            return true;
        int delegateIndex = LineScanner.IndexOfWord(code, "delegate", 0, true);
        if (delegateIndex > -1)
        {
            char next = LineScanner.NextNonSpaceChar(code, delegateIndex + "delegate".Length);
            // "delegate (" and "delegate {" begin anonymous methods, and "= delegate" assigns one.
            // Only a delegate type declaration such as "public delegate void D(int x);" counts.
            return next != '(' && next != '{' && LineScanner.PreviousNonSpaceChar(code, delegateIndex - 1) != '=';
        }
        return false;
    }

    /// <summary>Whether the line starts with a statement keyword (<c>if</c>, <c>return</c>, <c>foreach</c>, a using statement...).</summary>
    public static bool IsStatementStart(string line)
    {
        string code = line.Trim();
        string firstWord = IdentifierScanning.IdentifierAt(code, 0);
        if (StatementKeywords.Contains(firstWord))
            return true;
        if (firstWord == "using")
            return LineScanner.NextNonSpaceChar(code, "using".Length) == '(' || LineScanner.OccursAt(code, "using".Length, "var ", true, true);
        return false;
    }

    /// <summary>
    /// Whether the property declared at <paramref name="lineIndex"/> is an auto-implemented property (accessors without bodies):
    /// <paramref name="startLine"/> is its declaration, <paramref name="bodyLine"/> the line with its '{', <paramref name="endLine"/> the line with its '}'.
    /// </summary>
    public static bool TryGetAutoPropertyBounds(List<string> lines, int lineIndex, out int startLine, out int endLine, out int bodyLine)
    {
        startLine = lineIndex;
        endLine = -1;
        bodyLine = -1;
        if (lineIndex < 0 || lineIndex >= lines.Count)
            return false;
        // The whole property, such as "int X { get; set; }", is on one line.
        if (LogicHeaders.IsAutoPropertyDeclaration(lines[lineIndex]))
        {
            endLine = lineIndex;
            bodyLine = lineIndex;
            return true;
        }
        bodyLine = BlockFinder.GetBlockStartIndex(lines, lineIndex);
        endLine = BlockFinder.GetBlockEndIndex(lines, lineIndex);
        if (bodyLine == -1 || endLine == -1)
            return false;
        System.Text.StringBuilder block = new System.Text.StringBuilder();
        for (int i = bodyLine; i <= endLine; i++)
        {
            string code = CommentParsing.SplitComments(lines[i], out _);
            if (i == bodyLine)
                code = code.Substring(LineScanner.IndexOf(code, '{', 0));
            block.Append(' ').Append(code.Trim());
        }
        string accessors = block.ToString().Trim();
        // The outer braces are dropped, so "{ get; private set; }" leaves " get; private set; ". A
        // '{' or "=>" left inside means an accessor has a body.
        string inner = accessors.Length > 1 ? accessors.Substring(1, accessors.LastIndexOf('}') - 1) : "";
        if (LineScanner.IndexOf(inner, '{', 0) > -1 || LineScanner.IndexOf(inner, "=>", 0, true) > -1)
            return false;
        GetAccessors(accessors, out bool hasGetter, out bool hasSetter);
        // A block with no get, set or init word is not an accessor list.
        return hasGetter || hasSetter;
    }

    /// <summary>Whether the text is one identifier (no qualifier).</summary>
    public static bool IsSimpleIdentifier(string text)
    {
        string name = text.Trim();
        return name.IndexOf('.') == -1 && IdentifierScanning.IsIdentifierOrDottedName(name);
    }

    /// <summary>The name that a declaration such as <c>int x</c> declares: the identifier that ends at <paramref name="endIndex"/> (-1: the end).</summary>
    public static string GetDeclaredName(string declaration, int endIndex) => IdentifierScanning.IdentifierBefore(declaration, endIndex);

    /// <summary>Whether the method is an extension method (its first parameter has the <c>this</c> modifier).</summary>
    public static bool IsExtensionMethod(string declaration)
    {
        int parenIndex = IndexOfParameterList(declaration);
        if (parenIndex == -1)
            return false;
        string parameters = BracketMatcher.Contents(declaration, parenIndex).TrimStart();
        if (parameters.StartsWith('['))
            AttributeParsing.RemoveAttributes(ref parameters);
        // Attributes on the first parameter are removed first, so "[A] this string s" is still
        // found.
        return LineScanner.OccursAt(parameters, 0, "this ", true, true);
    }

    /// <summary>The index of the '(' of the declaration's parameter list; -1 for a property (an expression body after "=&gt;" is not searched).</summary>
    public static int IndexOfParameterList(string declaration)
    {
        string code = CommentParsing.SplitComments(declaration, out _);
        int arrowIndex = LineScanner.IndexOfToken(code, "=>", 0, true);
        // Arrows nested inside brackets, such as a lambda in an attribute argument, are skipped.
        // Only a top-level "=>" begins an expression body.
        while (arrowIndex > -1 && BracketMatcher.NestingDepth(code, arrowIndex) > 0)
            arrowIndex = LineScanner.IndexOfToken(code, "=>", arrowIndex + 2, true);
        if (arrowIndex > -1)
            code = code.Substring(0, arrowIndex);
        return LogicHeaders.GetDeclarationParenIndex(code);
    }

    /// <summary>Which accessors an accessor list such as <c>{ get; private set; }</c> or <c>{ get =&gt; x; init { ... } }</c> has.</summary>
    public static void GetAccessors(string accessorList, out bool hasGetter, out bool hasSetter)
    {
        hasGetter = false;
        hasSetter = false;
        string text = accessorList.Trim();
        bool[] literal = LineScanner.LiteralMask(text);
        // Starting at depth 0 before a leading '{' and at 1 without one puts the accessor words at
        // depth 1 in both "{ get; set; }" and "get; set;".
        int depth = text.StartsWith('{') ? 0 : 1;
        for (int i = 0; i < text.Length; i++)
        {
            // Literals are masked, so a "get" inside a string is not read.
            if (literal[i])
                continue;
            char c = text[i];
            if (c == '{' || c == '(' || c == '[')
                depth++;
            else if (c == '}' || c == ')' || c == ']')
                depth--;
            else if (depth == 1 && IdentifierScanning.IsIdentifierStart(c) && (i == 0 || !IdentifierScanning.IsIdentifierChar(text[i - 1])))
            {
                string word = IdentifierScanning.IdentifierAt(text, i);
                if (word == "get")
                    hasGetter = true;
                else if (word == "set" || word == "init")
                    hasSetter = true;
                // The rest of the word is skipped, so its inner letters are never read as the
                // start of a word.
                i += word.Length - 1;
            }
        }
    }

    public static void FindAccessors(IReadOnlyList<string> lines, int lineIndex, out bool hasGetter, out bool hasSetter, out int getterLineIndex, out int setterLineIndex)
        => LogicHeaders.FindAccessors(lines, lineIndex, out hasGetter, out hasSetter, out getterLineIndex, out setterLineIndex);

    /// <summary>Whether an interface of this name and number of type parameters is among the interfaces the code declares.</summary>
    public static bool IsKnownInterface(string name, int typeParameterCount, Dictionary<string, List<InterfaceReference>> interfacesByName)
    {
        if (!interfacesByName.TryGetValue(TypeNameParser.GetNonGenericName(name), out List<InterfaceReference> candidates))
            return false;
        foreach (InterfaceReference candidate in candidates)
        {
            // Matching the type parameter count keeps IComparable and IComparable<T> apart.
            if (candidate.TypeArgumentCount == typeParameterCount && (candidate.FullName == name || TypeNameParser.IsSameType(name, candidate.FullName)))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The declaration up to the first of its parameter list's '(', '{' or '=', or the whole text
    /// when none occurs.
    /// </summary>
    private static string GetDeclarationHead(string declaration)
    {
        string code = CommentParsing.SplitComments(declaration, out _);
        int end = code.Length;
        int parenIndex = IndexOfParameterList(code);
        if (parenIndex > -1)
            end = parenIndex;
        int braceIndex = LineScanner.IndexOf(code, '{', 0);
        if (braceIndex > -1 && braceIndex < end)
            end = braceIndex;
        int equalsIndex = LineScanner.IndexOfToken(code, "=", 0, true);
        if (equalsIndex > -1 && equalsIndex < end)
            end = equalsIndex;
        return code.Substring(0, end);
    }

    private static string RemoveBaseArguments(string header)
    {
        int colonIndex = LogicHeaders.GetInheritanceColonIndex(header);
        if (colonIndex == -1)
            return header;
        // A "where" clause after the base list is kept as it is.
        int whereIndex = LineScanner.IndexOfWord(header, "where", colonIndex, true);
        int end = whereIndex > -1 ? whereIndex : header.Length;
        string baseList = header.Substring(colonIndex + 1, end - colonIndex - 1);
        int openParen;
        // Every parenthesized argument list is removed, so ": Base(x, y), IFoo" becomes ": Base,
        // IFoo". An unclosed '(' ends the loop and is kept.
        while ((openParen = LineScanner.IndexOf(baseList, '(', 0)) > -1)
        {
            int closeParen = BracketMatcher.FindClose(baseList, openParen);
            if (closeParen == -1)
                break;
            baseList = baseList.Remove(openParen, closeParen + 1 - openParen);
        }
        return header.Substring(0, colonIndex + 1) + baseList + header.Substring(end);
    }
}
