/// <summary>
/// Variable and field declarations: reads a declaration into its modifiers, type and declarators, records the fields it
/// declares, and converts local variable and field declarations (one declarator a line; an instance field becomes an
/// assignment in the constructors of its type).
/// </summary>
internal static class VariableDeclarations
{
    /// <summary>
    /// These make TryParse fail unless member modifiers are allowed, so a field line is never read
    /// as a local declaration.
    /// </summary>
    private static readonly HashSet<string> MemberModifiers = new HashSet<string> { "public", "private", "protected", "internal", "static", "new", "volatile", "required", "extern", "unsafe", "fixed" };

    /// <summary>
    /// Accepted in both local and member declarations.
    /// </summary>
    private static readonly HashSet<string> LocalModifiers = new HashSet<string> { "const", "readonly", "ref", "scoped" };

    /// <summary>
    /// Converts the local variable declaration on the line to an assignment (<c>int x = 1;</c> gives <c>x = 1</c>; a declaration
    /// without a value gets the type's default value) and records the variable. The other declarators of the line become
    /// declarations of their own on the next lines. <paramref name="typeHint"/> is the Python type hint when hints are written.
    /// </summary>
    public static void ConvertLocalDeclaration(ref string line, System.Collections.Generic.List<string> lines, ref int lineIndex, LineConverter converter, out string typeHint)
    {
        typeHint = "";
        string indent = LineScanner.Indentation(line);
        if (!TryParse(line, false, out string modifiers, out string typeName, out string arraySuffix, out System.Collections.Generic.List<string> names, out System.Collections.Generic.List<string> values, out string typeArguments, out bool isVar))
            return;
        string declaredType = typeName + typeArguments + arraySuffix;
        // The other declarators are inserted before names and values are narrowed to the first.
        // Each becomes its own declaration on the lines after this one.
        InsertOtherDeclarators(lines, lineIndex, indent, modifiers, declaredType, names, values);
        // For var with an initializer, a successful call supplies the type name, arguments and
        // array suffix in place of "var".
        if (isVar && values[0].Length > 0 && ExpressionTypeInference._g164(values[0], out string inferredType, out string inferredTypeArguments, out string inferredArraySuffix, false, false))
        {
            typeName = inferredType;
            typeArguments = inferredTypeArguments;
            arraySuffix = inferredArraySuffix;
        }
        bool isConstant = LineScanner.IndexOfWord(modifiers, "const", 0, true) > -1;
        UserSymbolTable._g2258._g2513(names[0], typeArguments, arraySuffix, false, typeName, isConstant, converter == null ? 0 : converter.Blocks.Count);
        // Only the first declarator stays on this line. Without a value, it gets the type's
        // default, or None for an array.
        line = indent + names[0] + " = " + ValueOf(values[0], typeName, typeArguments, arraySuffix);
        typeHint = TypeHint(typeName, typeArguments, arraySuffix, isVar);
    }

    /// <summary>
    /// Reads a field declaration. With <paramref name="recordOnly"/> (the analysis passes) its fields are recorded in the symbol table,
    /// and an instance field as an assignment (<c>this.x = 1;</c>) that the constructors of its type begin with (the main pass puts these
    /// in when it meets the type's header or constructor, whether the field is declared before or after them). Otherwise it is converted:
    /// a static field or constant becomes a class attribute (<c>x = 1</c>, one declarator a line); the line of an instance field of a
    /// recorded type is dropped (<paramref name="stopProcessing"/>).
    /// </summary>
    public static void ReadFieldDeclaration(ref string line, bool recordOnly, System.Collections.Generic.List<string> lines, ref int lineIndex, LineConverter converter, out bool stopProcessing, out string typeHint)
    {
        stopProcessing = false;
        typeHint = "";
        string indent = LineScanner.Indentation(line);
        if (!TryParse(line, true, out string modifiers, out string typeName, out string arraySuffix, out System.Collections.Generic.List<string> names, out System.Collections.Generic.List<string> values, out string typeArguments, out bool isVar))
            return;
        bool isConstant = LineScanner.IndexOfWord(modifiers, "const", 0, true) > -1;
        // A const counts as static, so it becomes a class attribute as well.
        bool isStatic = isConstant || LineScanner.IndexOfWord(modifiers, "static", 0, true) > -1;
        string declaredType = typeName + typeArguments + arraySuffix;

        if (recordOnly)
        {
            string accessModifier = CSharpToPythonConvert.LogicHeaders.GetAccessModifier(modifiers);
            bool isReadOnly = LineScanner.IndexOfWord(modifiers, "readonly", 0, true) > -1;
            foreach (string name in names)
                UserSymbolTable.Instance.AddField(name, accessModifier.Length > 0 ? accessModifier : "private", isStatic ? Keywords.Static : "", typeName + arraySuffix, isReadOnly, typeArguments, arraySuffix.IndexOf('?') > -1, declaredType, isConstant);
            // Besides the parsed modifiers, the source line itself is checked for a static
            // modifier.
            bool isDeclaredStatic = isStatic || (lines != null && lineIndex >= 0 && lineIndex < lines.Count && DeclarationParser.HasStaticModifier(lines[lineIndex]));
            var recordedType = isDeclaredStatic ? null : UserSymbolTable._g2258.Copyright_LorriVik_g1651;
            if (recordedType != null)
            {
                for (int i = 0; i < names.Count; i++)
                {
                    // A lone declarator without a value takes the initializer after an
                    // auto-property's accessor block, if the line declares one. With several
                    // declarators, each keeps its own value, even when it is empty.
                    string value = values[i].Length > 0 || names.Count > 1 ? values[i] : AutoPropertyInitializer(lines, lineIndex);
                    // Stored as C# text with its ";", for the constructors of the type.
                    recordedType.AddInstanceField("this." + names[i] + " = " + ValueOf(value, typeName, typeArguments, arraySuffix) + ";");
                }
            }
            return;
        }

        var typeDetails = isStatic ? null : UserSymbolTable._g2258.Copyright_LorriVik_g1651;
        if (typeDetails != null)
        {
            // The line gives no output here. Its value reaches the constructors through what the
            // analysis passes recorded.
            stopProcessing = true;
            return;
        }
        InsertOtherDeclarators(lines, lineIndex, indent, modifiers, declaredType, names, values);
        line = indent + names[0] + " = " + ValueOf(values[0], typeName, typeArguments, arraySuffix);
        typeHint = TypeHint(typeName, typeArguments, arraySuffix, isVar);
    }

    /// <summary>
    /// Reads a declaration such as <c>private static readonly Dictionary&lt;string, int&gt; a = new(), b;</c> into its modifiers, type name,
    /// type arguments, array suffix, declared names and their values ("" where none). Member modifiers (access, <c>static</c>...) are
    /// accepted with <paramref name="allowMemberModifiers"/> only. False when the text is no declaration.
    /// </summary>
    public static bool TryParse(string declaration, bool allowMemberModifiers, out string modifiers, out string typeName, out string arraySuffix, out System.Collections.Generic.List<string> names, out System.Collections.Generic.List<string> values, out string typeArguments, out bool isVar)
    {
        modifiers = "";
        typeName = "";
        arraySuffix = "";
        typeArguments = "";
        isVar = false;
        names = new System.Collections.Generic.List<string>();
        values = new System.Collections.Generic.List<string>();

        // The comment and trailing ";" go first, so "int x = 1; // n" is read as "int x = 1".
        string text = CommentParsing.SplitComments(declaration, out _).Trim().TrimEnd(';').TrimEnd();
        int position = 0;
        while (true)
        {
            string word = IdentifierScanning.IdentifierAt(text, position);
            bool isMemberModifier = MemberModifiers.Contains(word);
            if (!isMemberModifier && !LocalModifiers.Contains(word))
                break;
            if (isMemberModifier && !allowMemberModifiers)
                return false;
            modifiers = modifiers.Length == 0 ? word : modifiers + " " + word;
            // Modifiers are kept in source order, separated by single spaces.
            position = text.IndexOf(word, position, StringComparison.Ordinal) + word.Length;
        }
        while (position < text.Length && char.IsWhiteSpace(text[position]))
            position++;

        int typeEnd = TypeNameParser.ReadType(text, position);
        if (typeEnd == position)
            return false;
        string type = text.Substring(position, typeEnd - position);
        // A type starting with "(" (a tuple) skips the type-name check.
        if (!type.StartsWith('(') && !TypeNameParser.IsTypeName(type))
            return false;
        TypeNameParser.SplitTypeName(type, out typeName, out typeArguments, out arraySuffix);
        isVar = typeName == "var";

        string declarators = text.Substring(typeEnd).Trim();
        if (declarators.Length == 0)
            return false;
        // Commas inside literals do not split. "a = 1, b" gives names a and b, and values "1" and
        // "".
        foreach (string declarator in LineScanner.SplitOutsideLiterals(declarators, ',', true))
        {
            int equalsIndex = LineScanner.IndexOfToken(declarator, "=", 0, true);
            string name = equalsIndex > -1 ? declarator.Substring(0, equalsIndex).Trim() : declarator;
            // A dotted name such as "this.x" is refused, so an assignment is not read as a
            // declaration.
            if (!IdentifierScanning.IsIdentifierOrDottedName(name) || name.IndexOf('.') > -1)
                return false;
            names.Add(name);
            values.Add(equalsIndex > -1 ? declarator.Substring(equalsIndex + 1).Trim() : "");
        }
        return names.Count > 0;
    }

    /// <summary>
    /// The value that the auto-property declared at the line (whose backing field the analysis passes record) is
    /// initialized with: the "= value;" after its accessor block; "" for none, or when the line declares a field.
    /// </summary>
    private static string AutoPropertyInitializer(System.Collections.Generic.List<string> lines, int lineIndex)
    {
        // && binds tighter than ||. A line ending in ";" with no "{" is taken as a field and has
        // no initializer.
        if (lines == null || lineIndex < 0 || lineIndex >= lines.Count || CommentParsing.SplitComments(lines[lineIndex], out _).Trim().EndsWith(';') && !lines[lineIndex].Contains('{'))
            return "";
        if (!DeclarationParser.TryGetAutoPropertyBounds(lines, lineIndex, out _, out int endLine, out int bodyLine))
            return "";
        string text = CommentParsing.SplitComments(lines[endLine], out _);
        // When the accessor block opens on the end line, its matching "}" is used. Otherwise the
        // first "}" of that line is used.
        int openBrace = endLine == bodyLine ? LineScanner.IndexOf(text, '{', 0) : -1;
        int closeBrace = openBrace > -1 ? BracketMatcher.FindClose(text, openBrace) : LineScanner.IndexOf(text, '}', 0);
        if (closeBrace < 0)
            return "";
        string initializer = text.Substring(closeBrace + 1).Trim().TrimEnd(';').TrimEnd();
        // Only text starting with "=" counts: "{ get; set; } = 5;" gives "5".
        return initializer.StartsWith('=') ? initializer.Substring(1).Trim() : "";
    }

    private static void InsertOtherDeclarators(System.Collections.Generic.List<string> lines, int lineIndex, string indent, string modifiers, string declaredType, System.Collections.Generic.List<string> names, System.Collections.Generic.List<string> values)
    {
        if (lines == null)
            return;
        string prefix = indent + (modifiers.Length > 0 ? modifiers + " " : "") + declaredType + " ";
        // Each insert goes at lineIndex + 1, going from the last declarator back, which leaves
        // source order. For "int a, b, c;", c goes in first and b lands above it.
        for (int i = names.Count - 1; i > 0; i--)
            lines.Insert(lineIndex + 1, prefix + names[i] + (values[i].Length > 0 ? " = " + values[i] : "") + ";");
    }

    private static string ValueOf(string value, string typeName, string typeArguments, string arraySuffix)
    {
        if (value.Length > 0)
            return value;
        // An array without a value becomes None, not a default for its element type.
        if (arraySuffix.Length > 0)
            return "None";
        return PythonTypeLookup.DefaultValueFor(typeName, typeArguments, false);
    }

    private static string TypeHint(string typeName, string typeArguments, string arraySuffix, bool isVar)
    {
        // No hint for var, or when that statement option is off.
        if (isVar || !Options.StatementOptions.Copyright_LorriVik_g1246)
            return "";
        string hint = PythonTypeLookup.ConvertToTypeHint(typeName, typeArguments, arraySuffix, null);
        return hint.Length > 0 ? ": " + hint : "";
    }
}
