/// <summary>Operator overload declarations, made the Python methods that implement the operators.</summary>
internal static class OperatorConverter
{
    /// <summary>
    /// Looked up only when the declaration has exactly two parameters; "&gt;&gt;&gt;" shares
    /// "__rshift__" with "&gt;&gt;" and is reported on its own.
    /// </summary>
    private static readonly Dictionary<string, string> BinaryOperatorMethods = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["+"] = "__add__", ["-"] = "__sub__", ["*"] = "__mul__", ["/"] = "__truediv__", ["%"] = "__mod__",
        ["&"] = "__and__", ["|"] = "__or__", ["^"] = "__xor__", ["<<"] = "__lshift__", [">>"] = "__rshift__", [">>>"] = "__rshift__",
        ["=="] = "__eq__", ["!="] = "__ne__", ["<"] = "__lt__", [">"] = "__gt__", ["<="] = "__le__", [">="] = "__ge__"
    };

    /// <summary>
    /// Values that do not start with "__" have no Python operator method, so those operators keep
    /// their .NET method name and are reported.
    /// </summary>
    private static readonly Dictionary<string, string> UnaryOperatorMethods = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["+"] = "__pos__", ["-"] = "__neg__", ["~"] = "__invert__",
        ["!"] = "op_LogicalNot", ["++"] = "op_Increment", ["--"] = "op_Decrement", ["true"] = "op_True", ["false"] = "op_False"
    };

    /// <summary>
    /// Checked before the parameter count is counted, so a compound assignment operator is renamed
    /// whatever its parameters, and it is always reported.
    /// </summary>
    private static readonly Dictionary<string, string> CompoundAssignmentMethods = new Dictionary<string, string>(StringComparer.Ordinal)
    {
        ["+="] = "__iadd__", ["-="] = "__isub__", ["*="] = "__imul__", ["/="] = "__itruediv__", ["%="] = "__imod__",
        ["&="] = "__iand__", ["|="] = "__ior__", ["^="] = "__ixor__", ["<<="] = "__ilshift__", [">>="] = "__irshift__", [">>>="] = "__irshift__"
    };

    /// <summary>
    /// The C# keyword names; the switch in ConversionMethodName handles the .NET names.
    /// </summary>
    private static readonly HashSet<string> IntegralTypes = new HashSet<string>(StringComparer.Ordinal)
    {
        "int", "uint", "long", "ulong", "short", "ushort", "byte", "sbyte", "nint", "nuint"
    };

    /// <summary>
    /// Replaces "operator +" in an operator declaration header by the name of the Python method that implements the
    /// operator ("__add__" for a binary '+', "__neg__" for a unary '-', "__eq__" for "=="...); a conversion operator
    /// ("implicit operator int(Money m)") becomes a method returning its target type ("int __int__(Money m)", or
    /// "Celsius op_Implicit_Celsius(Fahrenheit f)" when Python has no conversion method for the type). Operators that
    /// Python cannot overload keep the .NET name of their operator method and are reported.
    /// </summary>
    public static void ConvertOperator(ref string header)
    {
        // If the header has no whole word "operator", or no '(' after it, it is left unchanged.
        int operatorIndex = LineScanner.IndexOfWord(header, "operator", 0, true);
        if (operatorIndex == -1)
            return;

        int openParen = LineScanner.IndexOf(header, '(', operatorIndex);
        if (openParen == -1)
            return;

        // The text between the keyword and '(' is the operator, or the target type of a conversion
        // operator: "Money operator +(Money a, Money b)" gives "+".
        string operatorText = header.Substring(operatorIndex + "operator".Length, openParen - operatorIndex - "operator".Length).Trim();
        // The trailing space means only a separate "checked" word is stripped: "checked +" becomes
        // "+".
        if (LineScanner.OccursAt(operatorText, 0, "checked ", false, true))
        {
            operatorText = operatorText.Substring("checked".Length).Trim();
            ConversionNotes.Add(IssueID.CheckedOperator);
        }

        // For a conversion operator the text is the target type, and the header is rebuilt from
        // the implicit/explicit keyword on: "public static implicit operator int(Money m)" becomes
        // "public static int __int__(Money m)". Parameters are not counted here.
        string previousWord = IdentifierScanning.IdentifierBefore(header, operatorIndex - 1);
        if (previousWord == "implicit" || previousWord == "explicit")
        {
            int keywordIndex = header.LastIndexOf(previousWord, operatorIndex, StringComparison.Ordinal);
            string methodName = ConversionMethodName(operatorText, previousWord);
            header = header.Substring(0, keywordIndex) + operatorText + " " + methodName + header.Substring(openParen);
            return;
        }

        string name;
        if (CompoundAssignmentMethods.TryGetValue(operatorText, out name))
        {
            ConversionNotes.Add(IssueID.CompoundAssignmentOperator);
        }
        else
        {
            // Commas inside literals do not split: "(Money a, Money b)" gives 2, while "()" or a
            // missing ')' gives 0.
            int closeParen = BracketMatcher.FindClose(header, openParen);
            string parameters = closeParen == -1 ? "" : BracketMatcher.TrimmedContents(header, openParen, closeParen);
            int parameterCount = parameters.Length == 0 ? 0 : LineScanner.SplitOutsideLiterals(parameters, ',', false).Count;

            // The count picks the table: '-' with two parameters becomes "__sub__", with one
            // "__neg__". An operator such as '*' with one parameter matches neither table.
            if (parameterCount == 2 && BinaryOperatorMethods.TryGetValue(operatorText, out name))
            {
                if (operatorText == ">>>")
                    ConversionNotes.Add(IssueID.UnsignedRightShift);
            }
            else if (parameterCount < 2 && UnaryOperatorMethods.TryGetValue(operatorText, out name))
            {
                if (!name.StartsWith("__", StringComparison.Ordinal))
                    ConversionNotes.Add(operatorText == "++" || operatorText == "--" ? IssueID.NonStaticIncrementOrDecrementOperator : IssueID.OperatorOverloadNotConverted);
            }
            else
            {
                // An operator that matches no table keeps its header unchanged.
                ConversionNotes.Add(IssueID.OperatorOverloadNotConverted);
                return;
            }
        }

        // The text before "operator" keeps its trailing space: "Money operator +(Money a, Money
        // b)" becomes "Money __add__(Money a, Money b)".
        header = header.Substring(0, operatorIndex) + name + header.Substring(openParen);
    }

    /// <summary>The Python conversion method for a conversion to the type, or "op_Implicit_T" / "op_Explicit_T".</summary>
    private static string ConversionMethodName(string targetType, string kind)
    {
        // "global::" is stripped before "System.", so "global::System.Int32" reduces to "Int32"
        // and maps to "__int__".
        string type = targetType.Trim();
        if (type.StartsWith("global::", StringComparison.Ordinal))
            type = type.Substring("global::".Length);
        if (type.StartsWith("System.", StringComparison.Ordinal))
            type = type.Substring("System.".Length);

        switch (type)
        {
            case "bool":
            case "Boolean":
                return "__bool__";
            case "string":
            case "String":
                return "__str__";
            case "float":
            case "double":
            case "decimal":
            case "Single":
            case "Double":
            case "Decimal":
                return "__float__";
            case "Int16":
            case "Int32":
            case "Int64":
            case "UInt16":
            case "UInt32":
            case "UInt64":
            case "Byte":
            case "SByte":
                return "__int__";
        }

        if (IntegralTypes.Contains(type))
            return "__int__";

        // Each non-identifier character becomes '_' and the ends are trimmed: an explicit
        // conversion to "List<int>" gives "List_int_", then "op_Explicit_List_int".
        System.Text.StringBuilder suffix = new System.Text.StringBuilder();
        foreach (char c in type)
            suffix.Append(IdentifierScanning.IsIdentifierChar(c) ? c : '_');

        return (kind == "implicit" ? "op_Implicit_" : "op_Explicit_") + suffix.ToString().Trim('_');
    }
}
