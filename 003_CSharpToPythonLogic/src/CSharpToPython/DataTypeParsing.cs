/// <summary>
/// The static members of <see cref="DataType"/>: which data type a type name stands for, and the parsing of casts,
/// variable declarations and for-loop headers that logic.cs calls through DataType.
/// </summary>
internal static class DataTypeParsing
{
    /// <summary>
    /// Reserved words after which a '(' opens a condition or an argument list rather than a cast.
    /// </summary>
    private static readonly HashSet<string> StatementKeywords = new HashSet<string>
    {
        "if", "while", "for", "foreach", "switch", "using", "lock", "catch", "fixed", "when", "sizeof", "typeof", "nameof", "default"
    };

    /// <summary>
    /// These members are called as static members of DataType, e.g. DataType.FromTypeName(...).
    /// </summary>
    extension(DataType)
    {
        /// <summary>The data type of a C# type keyword or .NET type name (System. prefix optional); None for other types.</summary>
        public static DataType FromTypeName(string typeName)
        {
            string name = typeName.Trim();
            // "global::" and then "System." are dropped, so "global::System.Int32" maps like
            // "int".
            if (name.StartsWith("global::", StringComparison.Ordinal))
                name = name.Substring("global::".Length);
            if (name.StartsWith("System.", StringComparison.Ordinal))
                name = name.Substring("System.".Length);
            // byte, sbyte and short are not listed and give None. GetCastDataTypeIfAny tests them
            // by name.
            switch (name)
            {
                case "bool": case "Boolean":
                    return DataType.Boolean;
                case "char": case "Char":
                    return DataType.Char;
                case "string": case "String":
                    return DataType.String;
                case "int": case "Int32":
                    return DataType.Int;
                case "ushort": case "UInt16":
                    return DataType.UnsignedShort;
                case "uint": case "UInt32":
                    return DataType.UnsignedInt;
                case "long": case "Int64":
                    return DataType.Long;
                case "ulong": case "UInt64":
                    return DataType.UnsignedLong;
                case "float": case "Single":
                    return DataType.Float;
                case "double": case "Double":
                    return DataType.Double;
                case "decimal": case "Decimal":
                    return DataType.Decimal;
                case "object": case "Object":
                    return DataType.Object;
                case "nint": case "IntPtr":
                    return DataType.IntPtr;
                case "nuint": case "UIntPtr":
                    return DataType.UIntPtr;
                case "DateTime":
                    return DataType.Date;
                default:
                    return DataType.None;
            }
        }

        /// <summary>
        /// Tells whether the '(' at the given index opens a cast "(Type)value". If so, the spaces inside the parentheses
        /// are removed from the code, and the index of the ')', the cast type and the operand text (as it stands in the
        /// code, from after the ')') are returned.
        /// </summary>
        public static bool GetCastDataTypeIfAny(ref string code, int openIndex, out int closeIndex, out string castType, out string castedValue)
        {
            closeIndex = -1;
            castType = "";
            castedValue = "";
            if (openIndex < 0 || openIndex >= code.Length || code[openIndex] != '(')
                return false;

            // The token before the '(' decides the reading. After ')', ']' or a literal, as in
            // "f()(x)" or "a[i](x)", the parentheses are a call, not a cast.
            int before = openIndex - 1;
            while (before >= 0 && char.IsWhiteSpace(code[before]))
                before--;
            if (before >= 0)
            {
                char c = code[before];
                if (c == ')' || c == ']' || c == '"' || c == '\'')
                    return false;
                if (char.IsLetterOrDigit(c) || c == '_')
                {
                    int wordStart = before;
                    while (wordStart > 0 && (char.IsLetterOrDigit(code[wordStart - 1]) || code[wordStart - 1] == '_'))
                        wordStart--;
                    string word = code.Substring(wordStart, before - wordStart + 1);
                    // After an identifier the '(' is a call, and after a statement keyword it is a
                    // condition. Only other reserved words, such as return, may stand before a
                    // cast.
                    if (StatementKeywords.Contains(word) || !Keywords.IsReserved(word))
                        return false;
                }
            }

            int close = LogicalOperands.FindClosing(code, openIndex, '(', ')');
            if (close < 0)
                return false;
            string type = code.Substring(openIndex + 1, close - openIndex - 1).Trim();
            // Parentheses that don't hold a type text, or that hold a nested '(', are a grouping.
            if (!CSharpDeclarationAnalysis.IsTypeText(type) || type.IndexOf('(') > -1)
                return false;

            // The operand is read at unary precedence, so "(int)a + b" casts only a.
            string operand = LogicalOperands.TraverseRight(code, close, Precedence.UnaryOps);
            string trimmedOperand = operand.Trim();
            if (trimmedOperand.Length == 0)
                return false;
            char first = trimmedOperand[0];
            // As in C#, "(a) - b" is a subtraction unless a is a predefined type. With '+', '*' or
            // '&' the same holds.
            if ((first == '-' || first == '+' || first == '*' || first == '&') && DataType.FromTypeName(type) == DataType.None && type != "byte" && type != "sbyte" && type != "short")
                return false;

            string inner = code.Substring(openIndex + 1, close - openIndex - 1);
            if (inner != type)
            {
                // The type is written back without its inner spaces, so the ')' moves left. For "(
                // int )x", close goes from 6 to 4. Callers must use closeIndex.
                code = code.Substring(0, openIndex + 1) + type + code.Substring(close);
                close = openIndex + 1 + type.Length;
            }
            closeIndex = close;
            castType = type;
            castedValue = operand;
            return true;
        }

        /// <summary>
        /// Splits a variable declaration or assignment ("int i = 0", "i = 0", "var n") into its name, its declared type
        /// ("" when there is none) and its assigned value ("" when there is none).
        /// </summary>
        /// <param name="inferImplicitType">A "var" declaration gets the type of its literal or creation value.</param>
        public static void GetVariableDataTypeValueAssigned(string declaration, bool inferImplicitType, out string name, out string type, out string value)
        {
            // The trailing ';' is dropped so that "int i = 0;" gives the value "0".
            string text = declaration.Trim().TrimEnd(';').Trim();
            int equalsIndex = LineScanner.IndexOfToken(text, "=", 0, true);
            string left = equalsIndex > -1 ? text.Substring(0, equalsIndex).Trim() : text;
            value = equalsIndex > -1 ? text.Substring(equalsIndex + 1).Trim() : "";

            int nameStart = left.Length;
            // The name is the identifier run at the end of the left side. "List<int> xs" gives
            // name xs and type "List<int>".
            while (nameStart > 0 && (char.IsLetterOrDigit(left[nameStart - 1]) || left[nameStart - 1] == '_'))
                nameStart--;
            // A verbatim '@' stays in the name, so "@class" doesn't leave "@" as the type.
            if (nameStart > 0 && left[nameStart - 1] == '@')
                nameStart--;
            name = left.Substring(nameStart);
            type = left.Substring(0, nameStart).Trim();

            // "var" is replaced only when the value splits into a type, type arguments and a
            // suffix. Otherwise the type stays "var".
            if (inferImplicitType && type == "var" && value.Length > 0 &&
                CSharpDeclarationAnalysis.SplitTypeArgumentIntoNameTypeAndValue(value, out string valueType, out string typeArguments, out string suffix, false, true))
                type = valueType + typeArguments + suffix;
        }

        /// <summary>Splits the header of a for loop into its initializer, condition and iterator parts (each trimmed).</summary>
        public static void SplitForHeader(string line, out string initializers, out string condition, out string iterators)
        {
            initializers = "";
            condition = "";
            iterators = "";
            int forIndex = LineScanner.IndexOfWord(line, "for", 0, true);
            int open = forIndex > -1 ? line.IndexOf('(', forIndex) : -1;
            // Without "for" and a '(' after it, all three parts stay empty.
            if (open < 0)
                return;
            int close = LogicalOperands.FindClosing(line, open, '(', ')');
            // An unclosed header runs to the end of the line.
            string header = close > -1 ? line.Substring(open + 1, close - open - 1) : line.Substring(open + 1);

            // Fewer than three parts leave the missing ones as "".
            List<string> parts = LineScanner.SplitOutsideLiterals(header, ';', true);
            if (parts.Count > 0)
                initializers = parts[0];
            if (parts.Count > 1)
                condition = parts[1];
            if (parts.Count > 2)
                iterators = parts[2];
        }

        /// <summary>
        /// The index of the line that closes the block opened by the statement at the given line (its '{' on that
        /// line or a following one); -1 when the block isn't closed.
        /// </summary>
        public static int IndexOfEndOfBlock(List<string> lines, int lineIndex)
        {
            int depth = 0;
            bool opened = false;
            for (int i = lineIndex; i < lines.Count; i++)
            {
                string line = lines[i];
                for (int j = 0; j < line.Length; j++)
                {
                    char c = line[j];
                    // The rest of a line after "//" is skipped, so braces in line comments don't
                    // count.
                    if (c == '/' && j + 1 < line.Length && line[j + 1] == '/')
                        break;
                    if (LineScanner.IsLiteralStart(line, j))
                    {
                        int literalEnd = LineScanner.ClosingDelimiterIndex(line, j);
                        // An unclosed literal ends the scan of that line only. The following lines
                        // are still scanned.
                        if (literalEnd < 0)
                            break;
                        j = literalEnd;
                    }
                    else if (c == '{')
                    {
                        depth++;
                        opened = true;
                    }
                    else if (c == '}' && opened)
                    {
                        depth--;
                        if (opened && depth == 0)
                            return i;
                    }
                }
            }
            return -1;
        }
    }
}
