/*
 * Works out the type of a piece of expression text without a compiler and answers type questions
 * built on that result. TryInferType is the entry point, and it tries one source after another:
 * the literal form, syntactic forms (creation, cast, typeof, conditional, comparison,
 * concatenation), the user symbol table, Python len() calls, properties, element access, and last
 * a plain type-name split. Several helpers call back into TryInferType, so nested expressions are
 * typed recursively. The DataType predicates all go through ExpressionDataType, and shared state
 * lives only in the singletons UserSymbolTable.Instance, LibraryTypes.Instance and
 * ConversionContext.
 */
using System.Collections.Generic;

/// <summary>
/// The type of a C# expression as far as the conversion can tell without a compiler: from its literal form, an
/// object creation, a cast, or the variables and members that the symbol tables recorded; and the comparison of
/// type names written in different forms.
/// </summary>
internal static class ExpressionTypeInference
{
    /// <summary>
    /// If any of these appears outside literals, the whole text counts as bool. A lone "&lt;" or
    /// "&gt;" is not in the list, so "a &lt; b" is not typed by this check.
    /// </summary>
    private static readonly string[] ComparisonOperators = { "==", "!=", "<=", ">=", "&&", "||" };

    /// <summary>
    /// Splits the type of an expression into its name, type argument list and array suffix. With
    /// <paramref name="asTypeName"/> the text is taken as a type name only (no variable lookup); with
    /// <paramref name="visualBasicArrays"/> "(Of T)" is a type argument list and "()" an array suffix.
    /// </summary>
    public static bool TryInferType(string expression, out string typeName, out string typeArguments, out string arraySuffix, bool asTypeName, bool visualBasicArrays)
    {
        // The out values start empty so that every false return leaves "" rather than null for
        // callers.
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        // Null input becomes "", and wrapping parentheses are removed first, so "((x))" is looked
        // up as "x".
        string text = StripParentheses((expression ?? "").Trim());
        if (text.Length == 0)
            return false;

        // With asTypeName every value-based check is skipped and the text goes straight to
        // TrySplitTypeName.
        if (!asTypeName)
        {
            string literalType = LiteralType(text);
            if (literalType.Length > 0)
            {
                typeName = literalType;
                return true;
            }
            // This stops "null" here, because TrySplitTypeName would otherwise accept it as an
            // identifier-shaped type name.
            if (text == "null")
                return false;
            if (TryInferFromForm(text, out typeName, out typeArguments, out arraySuffix, visualBasicArrays))
                return true;
            // The Keywords.Self receiver prefix is swapped for Keywords.This before the symbol
            // table lookup, with the rest kept: Self + ".items" becomes This + ".items".
            string symbolText = text.StartsWith(Keywords.Self + ".", System.StringComparison.Ordinal) ? Keywords.This + text.Substring(Keywords.Self.Length) : text;
            // A lookup that succeeds but yields an empty name falls through to the later checks.
            if (CSharpToPythonLogic.UserSymbolTable.Instance.GetExpressionTypeParts(symbolText, out string name, out string arguments, out string suffix) && name.Length > 0)
            {
                typeName = name;
                typeArguments = arguments;
                arraySuffix = suffix;
                return true;
            }
            // This matches only when the len( parenthesis closes at the very end, so "len(a) + 1"
            // is not taken as int here.
            if (IsPythonLengthCall(text))
            {
                typeName = "int";
                return true;
            }
            // PropertyUse turns a converted getter call back into property form ("c.getCount()"
            // into "c.Count") before the member lookup.
            MemberDeclaration property = CSharpToPythonLogic.UserSymbolTable.Instance.FindMember(PropertyUse(symbolText));
            if (property != null && property.Signature.IsProperty)
            {
                typeName = property.Type.TypeName;
                typeArguments = property.Type.TypeArguments;
                arraySuffix = property.Type.ArraySuffix;
                // Once a property is found, its declared type decides the answer; an empty type
                // name ends inference with false instead of trying the later steps.
                return typeName.Length > 0;
            }
            // Indexing such as "items[i]" is typed from the type of what is indexed.
            if (text.EndsWith(']') && TryInferElementType(text, out typeName, out typeArguments, out arraySuffix))
                return true;
        }

        // This is the last resort and the only step taken when asTypeName is set. Any
        // identifier-shaped text that reaches it, such as "List<int>[]" or a name no table knows,
        // is split as a type name.
        return TrySplitTypeName(text, out typeName, out typeArguments, out arraySuffix, visualBasicArrays);
    }

    /// <summary>The Visual Basic generic form "List(Of T)" written with angle brackets; "" for other names.</summary>
    public static string ToAngleBrackets(string typeName)
    {
        string text = (typeName ?? "").Trim();
        // The check open < 1 requires a name before "(Of ". Only the first "(Of " is rewritten, so
        // in "Dictionary(Of String, List(Of Integer))" the inner "List(Of Integer)" stays as
        // written.
        int open = text.IndexOf("(Of ", System.StringComparison.OrdinalIgnoreCase);
        if (open < 1 || !text.EndsWith(')'))
            return "";
        // "List(Of Integer)" has length 16 and open 4, so this takes "List" and the 7 characters
        // from index 8 ("Integer"), giving "List<Integer>".
        return text.Substring(0, open).TrimEnd() + "<" + text.Substring(open + 4, text.Length - open - 5).Trim() + ">";
    }

    /// <summary>The type name with the array rank written after it ("int", 2 gives "int[][]").</summary>
    public static string WithArrayRank(string typeName, int arrayRank)
    {
        // A null name acts as "", and a rank of zero or less appends nothing.
        string name = typeName ?? "";
        for (int i = 0; i < arrayRank; i++)
            name += "[]";
        return name;
    }

    /// <summary>
    /// True when two type names name the same type: the same text, a C# keyword and its .NET name, or one qualified
    /// and the other not ("System.String", "String", "string").
    /// </summary>
    public static bool TypeNamesMatch(string first, string second)
    {
        string left = Normalize(first);
        string right = Normalize(second);
        // An empty or null side never matches, not even against another empty side.
        if (left.Length == 0 || right.Length == 0)
            return false;
        if (left == right)
            return true;
        // Two spellings match when FromTypeName maps both to the same value other than None, such
        // as a keyword and its framework name.
        DataType leftType = DataType.FromTypeName(left);
        if (leftType != DataType.None && leftType == DataType.FromTypeName(right))
            return true;
        // The dot keeps the suffix match on a name boundary: "System.String" matches "String", but
        // "MyString" does not.
        return left.EndsWith("." + right, System.StringComparison.Ordinal) || right.EndsWith("." + left, System.StringComparison.Ordinal);
    }

    /// <summary>The built-in data type of a type name or, when the text is no such name, of the expression.</summary>
    public static DataType DataTypeOf(string typeNameOrExpression)
    {
        // A text that is itself a built-in type name is answered directly, without inferring
        // anything.
        DataType dataType = DataType.FromTypeName((typeNameOrExpression ?? "").Trim());
        return dataType != DataType.None ? dataType : ExpressionDataType(typeNameOrExpression);
    }

    /// <summary>The built-in data type of an expression's type (None when it is another type or unknown).</summary>
    public static DataType ExpressionDataType(string expression)
    {
        // Generic, array and nullable types give None: "List<int>", "int[]" and "int?" all carry a
        // non-empty argument list or suffix.
        if (TryInferType(expression, out string typeName, out string typeArguments, out string arraySuffix, false, false) && typeArguments.Length == 0 && arraySuffix.Length == 0)
            return DataType.FromTypeName(typeName);
        return DataType.None;
    }

    /// <summary>True for the data types whose values Python does not concatenate with strings (they need str()).</summary>
    public static bool NeedsStringConversion(DataType dataType)
        => dataType != DataType.None && dataType != DataType.String && dataType != DataType.Char && dataType != DataType.Object;

    /// <summary>True when the expression is of a built-in value type or string (compared by value in Python).</summary>
    public static bool IsBuiltInValueExpression(string expression)
    {
        // Object is left out because it is not compared by value.
        DataType dataType = ExpressionDataType(expression);
        return dataType != DataType.None && dataType != DataType.Object;
    }

    /// <summary>True for a built-in value type or string, and for the enums and structs of the code being converted.</summary>
    public static bool IsValueComparedType(string typeName)
    {
        // A built-in name decides the answer by itself; only other names are checked against the
        // enums and structs that ConversionContext records.
        DataType dataType = DataType.FromTypeName(typeName);
        if (dataType != DataType.None)
            return dataType != DataType.Object;
        return ConversionContext.IsEnumType(typeName) || ConversionContext.IsStructType(typeName);
    }

    /// <summary>
    /// Only these five DataType values count. Any other value, including None for an expression
    /// whose type is unknown, gives false.
    /// </summary>
    public static bool IsIntegerExpression(string expression)
        => ExpressionDataType(expression) is DataType.Int or DataType.Long or DataType.UnsignedInt or DataType.UnsignedLong or DataType.UnsignedShort;

    /// <summary>True for a built-in type name and for the types of the loaded assemblies.</summary>
    public static bool IsKnownTypeName(string typeName)
        => DataType.FromTypeName(typeName) != DataType.None || LibraryTypes.Instance.TypeExists(typeName, 0);

    /// <summary>The variable set, among those recorded for a function, that holds a variable used at the location.</summary>
    public static ElementGroup FindVariableSet(string code, int location, List<ElementGroup> variableSets)
    {
        // A null list of sets, or a location outside 0..code length, gives null. A null code
        // counts as length 0.
        if (variableSets == null)
            return null;
        if (location < 0 || location > (code ?? "").Length)
            return null;
        // The sets are searched in list order, and the first one that holds any variable whose
        // EndIndex is at or past the location is returned. For example, with one set whose
        // variables end at 10 and a second ending at 40, location 25 gives the second set.
        foreach (ElementGroup variableSet in variableSets)
        {
            foreach (FunctionVariable variable in variableSet.Elements)
            {
                if (variable.EndIndex >= location)
                    return variableSet;
            }
        }
        return null;
    }

    #region Obfuscated names

    /// <summary>
    /// Each member of this group passes its arguments unchanged to the method above with the same
    /// parameters, so both names always give the same result.
    /// </summary>
    public static bool _g164(string expression, out string typeName, out string typeArguments, out string arraySuffix, bool asTypeName, bool visualBasicArrays)
        => TryInferType(expression, out typeName, out typeArguments, out arraySuffix, asTypeName, visualBasicArrays);
    public static bool _g2083(string expression) => IsBuiltInValueExpression(expression);
    public static bool Copyright_LorriVik_g2086(string expression) => IsIntegerExpression(expression);
    public static string _g2094(string typeName) => ToAngleBrackets(typeName);
    public static bool Copyright_LorriVik_g2096(DataType dataType) => NeedsStringConversion(dataType);
    public static bool _g2099(string typeName) => IsKnownTypeName(typeName);
    public static DataType Copyright_LorriVik_g2101(string typeNameOrExpression) => DataTypeOf(typeNameOrExpression);
    public static bool _g2103(string typeName) => IsValueComparedType(typeName);
    public static DataType _g2109(string expression) => ExpressionDataType(expression);
    public static string Copyright_LorriVik_g2136(string typeName, int arrayRank) => WithArrayRank(typeName, arrayRank);
    public static ElementGroup _g2137(string code, int location, List<ElementGroup> variableSets) => FindVariableSet(code, location, variableSets);
    public static bool Copyright_LorriVik_g2141(string first, string second) => TypeNamesMatch(first, second);

    #endregion

    #region Expression forms

    private static string LiteralType(string text)
    {
        char first = text[0];
        // The && binds tighter than ||, so the text counts as a string when it starts with a
        // quote, or with @ or $ followed by a quote, @ or $ (covering @$"..." and $@"..."). If the
        // literal is not the whole text, as in "\"a\" + b", the result is "" and later checks go
        // on.
        if (first == '"' || (first == '@' || first == '$') && text.Length > 1 && (text[1] == '"' || text[1] == '@' || text[1] == '$'))
            return IsSingleLiteral(text) ? "string" : "";
        // The length of at least 3 accepts 'a' as well as escaped forms such as '\n'.
        if (first == '\'' && text.EndsWith('\'') && text.Length >= 3)
            return "char";
        if (text == "true" || text == "false")
            return "bool";
        // A leading digit, or a dot followed by a digit (".5"), starts a number.
        if (char.IsDigit(first) || first == '.' && text.Length > 1 && char.IsDigit(text[1]))
            return NumberType(text);
        return "";
    }

    /// <summary>True when the text is one string literal (regular, verbatim or interpolated) and nothing else.</summary>
    private static bool IsSingleLiteral(string text)
    {
        // Whether the literal is verbatim or interpolated is read from the prefix characters
        // before its first quote.
        int quote = text.IndexOf('"');
        if (quote < 0)
            return false;
        bool verbatim = text.Substring(0, quote).Contains('@');
        bool interpolated = text.Substring(0, quote).Contains('$');
        int braceDepth = 0;
        for (int i = quote + 1; i < text.Length; i++)
        {
            char c = text[i];
            if (interpolated && c == '{')
            {
                // At depth 0 "{{" is an escaped brace and both characters are skipped; any other
                // "{" opens an interpolation hole.
                if (i + 1 < text.Length && text[i + 1] == '{' && braceDepth == 0)
                    i++;
                else
                    braceDepth++;
                continue;
            }
            if (interpolated && c == '}' && braceDepth > 0)
            {
                braceDepth--;
                continue;
            }
            // Characters inside a hole are ignored, so quotes within {...} do not end the literal.
            if (braceDepth > 0)
                continue;
            // In a regular string a backslash skips the next character, so \" does not close it.
            if (!verbatim && c == '\\')
            {
                i++;
                continue;
            }
            if (c == '"')
            {
                // In a verbatim string a doubled quote is an escaped quote.
                if (verbatim && i + 1 < text.Length && text[i + 1] == '"')
                {
                    i++;
                    continue;
                }
                // The first real closing quote must be the last character: for "\"a\" + \"b\"" it
                // sits at index 2, so the result is false.
                return i == text.Length - 1;
            }
        }
        return false;
    }

    private static string NumberType(string text)
    {
        foreach (char c in text)
        {
            // Any character beyond letters, digits, '.' and '_' means the text is not a single
            // number, so "1 + 2" (and "1e-5", which has '-') gives "".
            if (!(char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == 'x' || c == 'X'))
                return "";
        }
        string lower = text.ToLowerInvariant();
        // Hex and binary literals look only at the u and l suffixes, because "f", "d" and
        // "m"-style endings would clash with hex digits: "0x1F" gives int and "0xFFul" gives
        // ulong.
        if (lower.StartsWith("0x", System.StringComparison.Ordinal) || lower.StartsWith("0b", System.StringComparison.Ordinal))
            return lower.EndsWith("ul", System.StringComparison.Ordinal) || lower.EndsWith("lu", System.StringComparison.Ordinal) ? "ulong" : lower.EndsWith('l') ? "long" : lower.EndsWith('u') ? "uint" : "int";
        // The suffixes are checked in this order on the lowercased text, so "1.5F" gives float and
        // "2m" gives decimal.
        if (lower.EndsWith('m'))
            return "decimal";
        if (lower.EndsWith('f'))
            return "float";
        if (lower.EndsWith('d'))
            return "double";
        if (lower.EndsWith("ul", System.StringComparison.Ordinal) || lower.EndsWith("lu", System.StringComparison.Ordinal))
            return "ulong";
        if (lower.EndsWith('l'))
            return "long";
        if (lower.EndsWith('u'))
            return "uint";
        // With no suffix, a dot or an exponent makes a double ("1.5", "1e3"); anything else is
        // int.
        if (lower.IndexOf('.') > -1 || lower.IndexOf('e') > -1)
            return "double";
        return "int";
    }

    private static bool TryInferFromForm(string text, out string typeName, out string typeArguments, out string arraySuffix, bool visualBasicArrays)
    {
        typeName = "";
        typeArguments = "";
        arraySuffix = "";

        if (text.StartsWith("new ", System.StringComparison.Ordinal) || text.StartsWith("new[", System.StringComparison.Ordinal))
        {
            // Substring(3) drops "new", which serves both "new X" and "new[".
            string created = text.Substring(3).TrimStart();
            if (created.StartsWith('['))
            {
                // This handles an implicitly typed array: "new[] { 1, 2 }" takes its element type
                // from the first element, "1" giving int, so the result is int with suffix "[]".
                // An empty initializer or a missing brace gives false.
                int brace = created.IndexOf('{');
                int close = brace > -1 ? BracketMatcher.FindClose(created, brace) : -1;
                if (close < 0)
                    return false;
                List<string> elements = LineScanner.SplitOutsideLiterals(created.Substring(brace + 1, close - brace - 1), ',', false);
                if (elements.Count == 0 || !TryInferType(elements[0], out typeName, out typeArguments, out string elementSuffix, false, visualBasicArrays))
                    return false;
                arraySuffix = "[]" + elementSuffix;
                return true;
            }
            int end = 0;
            // The scan stops at the argument list or initializer and jumps over <...> and [...]
            // groups, so "new List<int>(x)" yields "List<int>" and "new int[5][]" yields
            // "int[5][]".
            while (end < created.Length && created[end] != '(' && created[end] != '{')
            {
                if (created[end] == '<')
                {
                    int angleClose = BracketMatcher.FindClose(created, end);
                    if (angleClose < 0)
                        return false;
                    end = angleClose;
                }
                else if (created[end] == '[')
                {
                    int bracketClose = BracketMatcher.FindClose(created, end);
                    if (bracketClose < 0)
                        return false;
                    end = bracketClose;
                }
                end++;
            }
            // The sizes must go first, because TrySplitTypeName rejects a rank group that holds
            // anything but commas.
            string typeText = WithoutArraySizes(created.Substring(0, end).Trim());
            return TrySplitTypeName(typeText, out typeName, out typeArguments, out arraySuffix, visualBasicArrays);
        }

        // These three forms are recognised by their prefix alone.
        if (text.StartsWith("typeof(", System.StringComparison.Ordinal))
        {
            typeName = "System.Type";
            return true;
        }
        if (text.StartsWith("nameof(", System.StringComparison.Ordinal))
        {
            typeName = "string";
            return true;
        }
        if (text.StartsWith("sizeof(", System.StringComparison.Ordinal))
        {
            typeName = "int";
            return true;
        }
        if (text.StartsWith("default(", System.StringComparison.Ordinal) && text.EndsWith(')'))
            return TrySplitTypeName(text.Substring("default(".Length, text.Length - "default(".Length - 1), out typeName, out typeArguments, out arraySuffix, visualBasicArrays);

        if (text.StartsWith('('))
        {
            int close = BracketMatcher.FindClose(text, 0);
            // A leading parenthesis group that stops before the end might be a cast. The operand
            // must start with a letter, digit, '_', '(' or '"', so "(a) - b" is not taken as one;
            // "(int)x" gives int.
            if (close > 0 && close < text.Length - 1)
            {
                string castType = text.Substring(1, close - 1).Trim();
                string operand = text.Substring(close + 1).TrimStart();
                if (operand.Length > 0 && (char.IsLetterOrDigit(operand[0]) || operand[0] == '_' || operand[0] == '(' || operand[0] == '"') &&
                    TrySplitTypeName(castType, out typeName, out typeArguments, out arraySuffix, visualBasicArrays))
                    return true;
            }
        }

        // This applies only when str( closes at the very end of the text.
        if (text.StartsWith("str(", System.StringComparison.Ordinal) && BracketMatcher.FindClose(text, "str".Length) == text.Length - 1)
        {
            typeName = "string";
            return true;
        }
        if (TrySplitConditional(text, out string whenTrue, out string whenFalse))
            return TryInferBranchesType(whenTrue, whenFalse, out typeName, out typeArguments, out arraySuffix, visualBasicArrays);

        // The word must follow whitespace and must not start the text: "o as List<int>" gives
        // List<int>.
        int asIndex = LineScanner.IndexOfWord(text, "as", 0, true);
        if (asIndex > 0 && char.IsWhiteSpace(text[asIndex - 1]))
            return TrySplitTypeName(text.Substring(asIndex + 2).Trim(), out typeName, out typeArguments, out arraySuffix, visualBasicArrays);

        foreach (string comparison in ComparisonOperators)
        {
            if (LineScanner.IndexOf(text, comparison, 0, true) > -1)
            {
                typeName = "bool";
                return true;
            }
        }
        // This comes after the operator list, so "!=" has already been handled; a leading '!' or a
        // later "is" ("x is string") gives bool.
        if (text.StartsWith('!') || LineScanner.IndexOfWord(text, "is", 0, true) > 0)
        {
            typeName = "bool";
            return true;
        }

        // A '+' at index 0 does not count. The text is a string when any operand split on '+' is a
        // whole string literal: "\"n=\" + n" gives string, while "a + b" with unknown operands
        // gives false.
        int plus = LineScanner.IndexOf(text, '+', 0);
        if (plus > 0)
        {
            List<string> operands = LineScanner.SplitOutsideLiterals(text, '+', false);
            foreach (string operand in operands)
            {
                if (LiteralType(operand.Trim()) == "string")
                {
                    typeName = "string";
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>The two values of a conditional expression as the conversion writes it ("x if c else y"), outside brackets.</summary>
    private static bool TrySplitConditional(string text, out string whenTrue, out string whenFalse)
    {
        whenTrue = "";
        whenFalse = "";
        // Requiring if at an index above 0 and else after it means "a if c else b" gives "a" and
        // "b". The condition between them is not used.
        int ifIndex = TopLevelWord(text, "if", 0);
        int elseIndex = ifIndex > 0 ? TopLevelWord(text, "else", ifIndex) : -1;
        if (ifIndex < 1 || elseIndex < 1)
            return false;
        whenTrue = text.Substring(0, ifIndex).Trim();
        whenFalse = text.Substring(elseIndex + "else".Length).Trim();
        return true;
    }

    /// <summary>Index of the word at or after startIndex outside literals and brackets; -1 if absent.</summary>
    private static int TopLevelWord(string text, string word, int startIndex)
    {
        for (int index = LineScanner.IndexOfWord(text, word, startIndex, true); index > -1; index = LineScanner.IndexOfWord(text, word, index + 1, true))
        {
            // Only occurrences at bracket depth 0 count, so "f(x if c else y)" is not split as a
            // conditional.
            if (BracketMatcher.NestingDepth(text, index) == 0)
                return index;
        }
        return -1;
    }

    /// <summary>The type of both values of a conditional expression; a null value takes the other's type.</summary>
    private static bool TryInferBranchesType(string whenTrue, string whenFalse, out string typeName, out string typeArguments, out string arraySuffix, bool visualBasicArrays)
    {
        // A null value on either side takes the other side's type. Otherwise both types must match
        // by TypeNamesMatch, with identical argument lists and suffixes: "1 if c else 2.0" gives
        // int against double, so the result is false.
        if (IsNullValue(whenTrue))
            return TryInferType(whenFalse, out typeName, out typeArguments, out arraySuffix, false, visualBasicArrays);
        if (!TryInferType(whenTrue, out typeName, out typeArguments, out arraySuffix, false, visualBasicArrays))
            return false;
        if (IsNullValue(whenFalse))
            return true;
        // On this false path the out values still hold the first value's type.
        return TryInferType(whenFalse, out string otherName, out string otherArguments, out string otherSuffix, false, visualBasicArrays) &&
            TypeNamesMatch(typeName, otherName) && typeArguments == otherArguments && arraySuffix == otherSuffix;
    }

    /// <summary>
    /// The text may be in C# or Python form, so both null spellings are accepted.
    /// </summary>
    private static bool IsNullValue(string text) => text == Keywords.Null || text == "None";

    /// <summary>The use of a property that the text is, or whose getter it calls as the conversion writes it ("c.getCount()" is "c.Count").</summary>
    private static string PropertyUse(string text)
    {
        int dotIndex = text.LastIndexOf('.');
        string member = text.Substring(dotIndex + 1);
        // The last segment must start with the Get prefix, end in "()", have more than the prefix
        // and parentheses, and have an upper-case letter after the prefix. With Get as "get",
        // "c.getcount()" is returned unchanged, and "getCount()" with no dot becomes "Count".
        if (!member.StartsWith(AstConversionResources.Get, System.StringComparison.Ordinal) || !member.EndsWith("()", System.StringComparison.Ordinal) ||
            member.Length <= AstConversionResources.Get.Length + 2 || !char.IsUpper(member[AstConversionResources.Get.Length]))
            return text;
        return text.Substring(0, dotIndex + 1) + member.Substring(AstConversionResources.Get.Length, member.Length - AstConversionResources.Get.Length - 2);
    }

    /// <summary>True for a call of Python's len() that the conversion wrote for a Count or Length ("len(self.items)").</summary>
    private static bool IsPythonLengthCall(string text)
        => text.StartsWith("len(", System.StringComparison.Ordinal) && BracketMatcher.FindClose(text, "len".Length) == text.Length - 1;

    private static bool TryInferElementType(string text, out string typeName, out string typeArguments, out string arraySuffix)
    {
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        // Here text ends with ']'. Its matching '[' must have something before it, or there is no
        // owner to index.
        int open = BracketMatcher.FindOpen(text, text.Length - 1);
        if (open < 1)
            return false;
        if (!TryInferType(text.Substring(0, open), out string ownerName, out string ownerArguments, out string ownerSuffix, false, false))
            return false;
        // Indexing an array drops its first rank group: "int[][]" gives "int[]", and "int[,]"
        // gives "int".
        if (ownerSuffix.StartsWith('['))
        {
            int close = ownerSuffix.IndexOf(']');
            typeName = ownerName;
            typeArguments = ownerArguments;
            arraySuffix = ownerSuffix.Substring(close + 1);
            return true;
        }
        // Indexing a string yields char.
        if (DataType.FromTypeName(ownerName) == DataType.String)
        {
            typeName = "char";
            return true;
        }
        // A length above 2 means more than bare "<>". The last type argument is taken, so
        // "List<int>" gives int and "Dictionary<string, Foo>" gives Foo.
        if (ownerArguments.Length > 2)
        {
            List<string> arguments = LineScanner.SplitOutsideLiterals(ownerArguments.Substring(1, ownerArguments.Length - 2), ',', false);
            return TrySplitTypeName(arguments[arguments.Count - 1].Trim(), out typeName, out typeArguments, out arraySuffix, false);
        }
        return false;
    }

    /// <summary>Splits "Name.Space.Type&lt;Args&gt;[]" (or, for VB, "Type(Of Args)()") into its three parts.</summary>
    private static bool TrySplitTypeName(string text, out string typeName, out string typeArguments, out string arraySuffix, bool visualBasicArrays)
    {
        typeName = "";
        typeArguments = "";
        arraySuffix = "";
        string rest = text.Trim();
        // "global::System.Collections.Generic.List<int>?[]" splits into
        // "System.Collections.Generic.List", "<int>" and "?[]".
        if (rest.StartsWith("global::", System.StringComparison.Ordinal))
            rest = rest.Substring("global::".Length);
        int i = 0;
        while (i < rest.Length && (char.IsLetterOrDigit(rest[i]) || rest[i] == '_' || rest[i] == '.' || rest[i] == '@'))
            i++;
        // The name must start with a letter, '_' or '@', so "1abc" and empty text fail.
        if (i == 0 || !(char.IsLetter(rest[0]) || rest[0] == '_' || rest[0] == '@'))
            return false;
        typeName = rest.Substring(0, i);
        rest = rest.Substring(i).TrimStart();
        if (rest.StartsWith('<'))
        {
            int close = BracketMatcher.FindClose(rest, 0);
            if (close < 0)
                return false;
            typeArguments = rest.Substring(0, close + 1);
            rest = rest.Substring(close + 1).TrimStart();
        }
        else if (visualBasicArrays && rest.StartsWith("(Of ", System.StringComparison.OrdinalIgnoreCase))
        {
            // With VB forms "(Of Integer)" is stored as "<Integer>", matching the C# argument
            // form. The "(Of " match ignores case.
            int close = BracketMatcher.FindClose(rest, 0);
            if (close < 0)
                return false;
            typeArguments = "<" + rest.Substring(4, close - 4).Trim() + ">";
            rest = rest.Substring(close + 1).TrimStart();
        }
        // The nullable marker is kept in arraySuffix, ahead of any rank groups.
        if (rest.StartsWith('?'))
        {
            arraySuffix = "?";
            rest = rest.Substring(1).TrimStart();
        }
        while (rest.StartsWith('[') || visualBasicArrays && rest.StartsWith('('))
        {
            int close = BracketMatcher.FindClose(rest, 0);
            if (close < 0)
                return false;
            // A rank group may hold only commas and whitespace: "[,]" and VB "(,)" both give
            // "[,]", while "[5]" or "Foo(x)" fails.
            string rank = rest.Substring(1, close - 1);
            foreach (char c in rank)
            {
                if (c != ',' && !char.IsWhiteSpace(c))
                    return false;
            }
            arraySuffix += "[" + rank.Replace(" ", "") + "]";
            rest = rest.Substring(close + 1).TrimStart();
        }
        // Any text left over means it was not a type name alone.
        return rest.Length == 0;
    }

    /// <summary>"int[5][]" becomes "int[][]": the sizes in the rank brackets of an array creation are left out.</summary>
    private static string WithoutArraySizes(string typeText)
    {
        System.Text.StringBuilder result = new System.Text.StringBuilder(typeText.Length);
        int angleDepth = 0;
        int i = 0;
        while (i < typeText.Length)
        {
            char c = typeText[i];
            // Bracket groups inside angle brackets are left alone, so "List<int[3]>" keeps its
            // size.
            if (c == '<')
                angleDepth++;
            else if (c == '>')
                angleDepth--;
            if (c == '[' && angleDepth == 0)
            {
                int close = BracketMatcher.FindClose(typeText, i);
                // An unclosed bracket returns the input unchanged.
                if (close < 0)
                    return typeText;
                // The comma count is the piece count minus one: "int[5, 3][]" gives "int[,][]".
                // Math.Max keeps the count from going below zero.
                int commas = LineScanner.SplitOutsideLiterals(typeText.Substring(i + 1, close - i - 1), ',', false).Count - 1;
                result.Append('[').Append(',', System.Math.Max(0, commas)).Append(']');
                i = close + 1;
                continue;
            }
            result.Append(c);
            i++;
        }
        return result.ToString();
    }

    private static string StripParentheses(string text)
    {
        // Parentheses are stripped only when the first one closes at the last character: "((a))"
        // gives "a", while "(a)+(b)" stays as it is.
        while (text.Length > 1 && text[0] == '(' && BracketMatcher.FindClose(text, 0) == text.Length - 1)
            text = text.Substring(1, text.Length - 2).Trim();
        return text;
    }

    private static string Normalize(string typeName)
    {
        // Null becomes "", and the "global::" prefix is removed so qualified names compare on
        // their dotted form.
        string name = (typeName ?? "").Trim();
        if (name.StartsWith("global::", System.StringComparison.Ordinal))
            name = name.Substring("global::".Length);
        return name;
    }

    #endregion
}
