/// <summary>
/// Analysis of the operands and type names met while converting declarations and operator uses.
/// </summary>
internal static class CSharpDeclarationAnalysis
{
    /// <summary>
    /// Gets the type of a C# expression or type text, split into its name, its type argument list (with angle
    /// brackets) and its array suffix. A type text splits as it is; a literal, an object or array creation, a cast,
    /// typeof and default(T) give their type. Returns false when the type can't be told from the text alone
    /// (a variable, a call...).
    /// </summary>
    /// <param name="typeTextOnly">The text is known to be a type, so it is split without looking for an expression.</param>
    /// <param name="keepNullableMark">A trailing '?' of a type text stays in the suffix instead of being dropped.</param>
    public static bool SplitTypeArgumentIntoNameTypeAndValue(string text, out string name, out string typeArguments, out string suffix, bool typeTextOnly, bool keepNullableMark)
    {
        name = "";
        typeArguments = "";
        suffix = "";
        text = text.Trim();
        if (text.Length == 0)
            return false;

        if (!typeTextOnly)
        {
            // Literals are tried first. true and false are handled apart because LiteralType gives
            // None for them.
            DataType literalType = LiteralType(text);
            if (literalType != DataType.None)
            {
                name = KeywordOf(literalType);
                return true;
            }
            if (text == "true" || text == "false")
            {
                name = "bool";
                return true;
            }

            string created = CreatedOrCastType(text);
            if (created.Length > 0)
                return SplitTypeArgumentIntoNameTypeAndValue(created, out name, out typeArguments, out suffix, true, keepNullableMark);
        }

        if (!IsTypeText(text))
            return false;
        // In an expression a lower-case name like "count" is taken as a variable; "Count", "int"
        // and "T[]" pass.
        if (!typeTextOnly && !LooksLikeTypeName(text))
            return false;

        ExpressionHelpers.SplitTypeExpression(text, out name, out typeArguments, out suffix);
        // All trailing '?' are dropped: "int?" gives suffix "", and "int[]?" gives "[]".
        if (!keepNullableMark && suffix.EndsWith('?'))
            suffix = suffix.TrimEnd('?');
        return name.Length > 0;
    }

    /// <summary>True when the type text names the given declared type: the same name, the qualified form of the
    /// other name, or a C# keyword and its System name.</summary>
    public static bool IsTypeReferenceOfParentDeclarationType(string typeText, string declaredTypeName)
    {
        string left = Normalize(typeText);
        string right = Normalize(declaredTypeName);
        if (left.Length == 0 || right.Length == 0)
            return false;
        // The dotted form is required, so "System.String" matches "String" but "MyString" does
        // not.
        if (left == right || left.EndsWith("." + right, StringComparison.Ordinal) || right.EndsWith("." + left, StringComparison.Ordinal))
            return true;
        DataType leftType = DataType.FromTypeName(left);
        // A keyword and its System name match only through both mapping to the same built-in
        // DataType, which must not be None.
        return leftType != DataType.None && leftType == DataType.FromTypeName(right);
    }

    public static bool IsKeyword(string text)
        => Keywords.IsReserved(text);

    /// <summary>The built-in data type that the target type of a cast stands for.</summary>
    public static DataType GetTypeClassification(string typeName)
        => DataType.FromTypeName(typeName);

    private static string Normalize(string typeName)
    {
        // All spaces are removed, so "List< int >" equals "List<int>".
        string result = typeName.Replace(" ", "").Trim();
        if (result.StartsWith("global::", StringComparison.Ordinal))
            result = result.Substring("global::".Length);
        return result;
    }

    /// <summary>The data type of a numeric, character or string literal; None for any other text.</summary>
    internal static DataType LiteralType(string text)
    {
        if (Conditional.IsCharacterLiteral(text))
            return DataType.Char;
        // The literal must close at the last character, so "\"a\" + \"b\"" is not a single string
        // literal.
        if (text.EndsWith('"') && (text.StartsWith('"') || text.StartsWith('@') || text.StartsWith('$')) && LineScanner.ClosingDelimiterIndex(text, 0) == text.Length - 1)
            return DataType.String;
        if (!CSNumber.IsNumericLiteral(text))
            return DataType.None;

        // Underscores go and case is folded: "1_000UL" becomes "1000ul".
        string lower = text.ToLowerInvariant().Replace("_", "");
        // Binary counts too. In both, 'd', 'e' and 'f' may be digits, so they are not read as
        // suffixes or exponents below.
        bool isHex = lower.StartsWith("0x", StringComparison.Ordinal) || lower.StartsWith("0b", StringComparison.Ordinal);
        // Two-letter suffixes are tested before 'l' and 'u' alone.
        if (lower.EndsWith("ul", StringComparison.Ordinal) || lower.EndsWith("lu", StringComparison.Ordinal))
            return DataType.UnsignedLong;
        if (lower.EndsWith('l'))
            return DataType.Long;
        if (lower.EndsWith('u'))
            return DataType.UnsignedInt;
        if (!isHex && lower.EndsWith('f'))
            return DataType.Float;
        if (lower.EndsWith('m'))
            return DataType.Decimal;
        // An unsuffixed literal with '.' or an exponent is a double: "1e3" gives Double.
        if (!isHex && (lower.EndsWith('d') || lower.IndexOf('.') > -1 || lower.IndexOf('e') > -1))
            return DataType.Double;
        return DataType.Int;
    }

    /// <summary>The C# keyword of a built-in data type.</summary>
    internal static string KeywordOf(DataType type)
    {
        switch (type)
        {
            case DataType.Boolean: return "bool";
            case DataType.Char: return "char";
            case DataType.String: return "string";
            case DataType.Int: return "int";
            case DataType.UnsignedShort: return "ushort";
            case DataType.UnsignedInt: return "uint";
            case DataType.Long: return "long";
            case DataType.UnsignedLong: return "ulong";
            case DataType.Float: return "float";
            case DataType.Double: return "double";
            case DataType.Decimal: return "decimal";
            case DataType.Object: return "object";
            case DataType.IntPtr: return "nint";
            case DataType.UIntPtr: return "nuint";
            case DataType.Date: return "System.DateTime";
            // Any other type has no keyword here, and the caller gets an empty name.
            default: return "";
        }
    }

    /// <summary>The type text of "new T(...)", "new T[...]", "(T)x", "typeof(T)", "default(T)" and "x as T"; "" otherwise.</summary>
    private static string CreatedOrCastType(string text)
    {
        if (text.StartsWith("new ", StringComparison.Ordinal))
        {
            string rest = text.Substring(4).TrimStart();
            int end = 0;
            int depth = 0;
            while (end < rest.Length)
            {
                char c = rest[end];
                // Angle brackets are counted, so a '(' or '[' inside type arguments does not end
                // the type.
                if (c == '<')
                    depth++;
                else if (c == '>')
                    depth--;
                else if (depth == 0 && (c == '(' || c == '{'))
                    break;
                else if (depth == 0 && c == '[')
                {
                    int close = LogicalOperands.FindClosing(rest, end, '[', ']');
                    if (close < 0)
                        break;
                    string rank = rest.Substring(end + 1, close - end - 1);
                    // Size expressions are replaced by commas of the same rank: "int[n, m]"
                    // becomes "int[,]".
                    rest = rest.Substring(0, end) + "[" + new string(',', rank.Split(',').Length - 1) + "]" + rest.Substring(close + 1);
                    // The scan moves past the rebuilt brackets: "[3]" becomes "[]", and end moves
                    // by 2.
                    end += rank.Split(',').Length + 1;
                    continue;
                }
                end++;
            }
            string typeText = rest.Substring(0, end).Trim();
            // "new()" and "new { A = 1 }" leave an empty type text and give "".
            return IsTypeText(typeText) ? typeText : "";
        }

        if (text.StartsWith("typeof(", StringComparison.Ordinal) && text.EndsWith(')'))
            return "System.Type";
        if (text.StartsWith("nameof(", StringComparison.Ordinal) && text.EndsWith(')'))
            return "string";
        if (text.StartsWith("default(", StringComparison.Ordinal) && text.EndsWith(')'))
            return text.Substring(8, text.Length - 9).Trim();

        if (text.StartsWith('('))
        {
            int close = LogicalOperands.FindClosing(text, 0, '(', ')');
            // Something must follow the parenthesis, so "(int)" alone is not a cast.
            if (close > 0 && close < text.Length - 1)
            {
                string castType = text.Substring(1, close - 1).Trim();
                // It is a cast only when the operand TraverseRight takes after the parenthesis is
                // all the rest of the text.
                if (IsTypeText(castType) && LogicalOperands.TraverseRight(text, close, Precedence.None).Trim() == text.Substring(close + 1).Trim())
                    return castType;
            }
        }

        int asIndex = LineScanner.LastIndexOfWord(text, "as", text.Length - 1, true);
        if (asIndex > 0 && LogicalOperands.TraverseLeft(text, asIndex, Precedence.None).Trim() == text.Substring(0, asIndex).Trim())
        {
            // 2 is the length of "as".
            string asType = text.Substring(asIndex + 2).Trim();
            if (IsTypeText(asType))
                return asType;
        }
        return "";
    }

    /// <summary>True when the text has the form of a type: a dotted name with type argument lists, array ranks and '?'.</summary>
    internal static bool IsTypeText(string text)
    {
        // A '(' first allows tuple types.
        if (text.Length == 0 || !(char.IsLetter(text[0]) || text[0] == '_' || text[0] == '@' || text[0] == '('))
            return false;
        int depth = 0;
        foreach (char c in text)
        {
            if (c == '<' || c == '(')
                depth++;
            else if (c == '>' || c == ')')
            {
                // Angle brackets and parentheses share one depth; more closings than openings fail
                // at once.
                if (--depth < 0)
                    return false;
            }
            else if (!char.IsLetterOrDigit(c) && c != '_' && c != '.' && c != '@' && c != '[' && c != ']' && c != '?' && c != '*' && c != ':' &&
                !(depth > 0 && (c == ',' || c == ' ')) && !(c == ',' && text.IndexOf('[') > -1) && c != ' ')
                return false;
        }
        // A space is allowed only inside type arguments or a tuple, and never two in a row: "int
        // x" fails, "Dictionary<int, string>" passes.
        return depth == 0 && text.IndexOf("  ", StringComparison.Ordinal) < 0 && (text.IndexOf(' ') < 0 || text.IndexOf('<') > -1 || text.IndexOf('(') > -1);
    }

    /// <summary>Tells a type name from a variable name in an expression: built-in type keywords, and names whose
    /// last part starts with an upper-case letter or that carry type arguments or array ranks.</summary>
    private static bool LooksLikeTypeName(string text)
    {
        ExpressionHelpers.SplitTypeExpression(text, out string name, out string typeArguments, out string suffix);
        if (typeArguments.Length > 0 || suffix.Length > 0 || DataType.FromTypeName(name) != DataType.None)
            return true;
        // '@' is dropped before the case test: "System.String" and "@Foo" pass, "count" does not.
        string last = name.Substring(name.LastIndexOf('.') + 1).TrimStart('@');
        return last.Length > 0 && char.IsUpper(last[0]);
    }
}
