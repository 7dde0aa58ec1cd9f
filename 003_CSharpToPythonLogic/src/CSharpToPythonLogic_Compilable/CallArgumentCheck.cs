/// <summary>Whether the arguments of a call can be passed to the parameters of the method being converted.</summary>
internal static class CallArgumentCheck
{
    /// <summary>
    /// Holds both keyword and framework names, because StripSystem removes only a leading
    /// "System.".
    /// </summary>
    private static readonly HashSet<string> IntegralTypes = new HashSet<string>(StringComparer.Ordinal)
    {
        "byte", "sbyte", "short", "ushort", "int", "uint", "long", "ulong", "nint", "nuint",
        "Byte", "SByte", "Int16", "UInt16", "Int32", "UInt32", "Int64", "UInt64", "IntPtr", "UIntPtr"
    };

    private static readonly HashSet<string> RealTypes = new HashSet<string>(StringComparer.Ordinal)
    {
        "float", "double", "decimal", "Single", "Double", "Decimal"
    };

    /// <summary>
    /// True if an argument cannot go to its parameter, so the call is not one of the method's: a ref, out or in modifier
    /// that the parameter does not have (or a missing ref/out), or a literal of another kind than the parameter's type
    /// (a string for a number, a number for a string, null for a non-nullable value type...). Arguments past the last
    /// parameter go to a params array, whose element type they must fit.
    /// </summary>
    public static bool HasMismatchedArgument(List<string> arguments, ConvertedNameInfo method, IReadOnlyList<Parameter> parameters)
    {
        // With no parameters to compare against, the call is never reported as mismatched.
        if (arguments == null || parameters == null || parameters.Count == 0)
            return false;

        for (int i = 0; i < arguments.Count; i++)
        {
            // Arguments past the end are checked against the last parameter.
            Parameter parameter = parameters[Math.Min(i, parameters.Count - 1)];
            if (i >= parameters.Count && !parameter.IsParamArray)
                return !method.HasParamsArray;

            string argument = arguments[i].Trim();
            int colon = NamedArgumentColon(argument);
            // Only the value after the colon is checked.
            if (colon > 0)
                argument = argument.Substring(colon + 1).Trim();

            bool isRef = StartsWithModifier(argument, "ref");
            bool isOut = StartsWithModifier(argument, "out");
            // ref and out must be present on both the argument and the parameter, or on neither.
            if (isRef != parameter.IsRef || isOut != parameter.IsOut)
                return true;

            // ref, out and in arguments are variables, not literals, so there is nothing more to
            // check.
            if (isRef || isOut || StartsWithModifier(argument, "in"))
                continue;

            // An argument at or past the params parameter is checked against the element type. The
            // exception is when the counts match and the argument looks like an array; then the
            // array itself is passed and the array suffix applies.
            bool toElement = parameter.IsParamArray && (i >= parameters.Count - 1) && !(arguments.Count == parameters.Count && IsArrayArgument(argument));
            string suffix = toElement ? "" : parameter.ArraySuffix;
            if (!LiteralFits(argument, StripSystem(parameter.TypeName), suffix))
                return true;
        }

        return false;
    }

    private static bool LiteralFits(string argument, string typeName, string suffix)
    {
        bool nullable = suffix.EndsWith('?');
        bool isArray = suffix.TrimEnd('?').Length > 0;
        bool isString = typeName == "string" || typeName == "String";
        bool isChar = typeName == "char" || typeName == "Char";
        bool isBool = typeName == "bool" || typeName == "Boolean";
        bool isIntegral = IntegralTypes.Contains(typeName);
        bool isReal = RealTypes.Contains(typeName);

        // null fits arrays, nullable types and reference types, but not non-nullable char, bool or
        // numeric types.
        if (argument == "null")
            return isArray || nullable || !(isChar || isBool || isIntegral || isReal);

        string kind = LiteralKind(argument);
        // A non-literal argument, or a parameter type not known here, is assumed to fit.
        if (kind.Length == 0 || !(isArray || isString || isChar || isBool || isIntegral || isReal))
            return true;

        // Any literal other than null cannot be an array.
        if (isArray)
            return false;

        switch (kind)
        {
            case "string":
                return isString;
            case "char":
                // A char literal converts implicitly to the numeric types.
                return isChar || isIntegral || isReal;
            case "bool":
                return isBool;
            case "integer":
                return isIntegral || isReal;
            case "real":
                return isReal;
            default:
                return true;
        }
    }

    /// <summary>"string", "char", "bool", "integer" or "real" for a literal argument; "" for any other expression.</summary>
    private static string LiteralKind(string argument)
    {
        if (argument.Length == 0)
            return "";

        // The argument is a single quoted literal when its closing delimiter is the last
        // character.
        if (LineScanner.ClosingDelimiterIndex(argument, 0) == argument.Length - 1)
            return argument[0] == '\'' ? "char" : "string";

        if (argument == "true" || argument == "false")
            return "bool";

        if (CSNumber.IsNumericType(argument))
        {
            string digits = argument.TrimStart('-', '+').Trim();
            // After a hex or binary prefix, letters such as 'e', 'f', 'd' or 'b' are digits.
            // "0x1F" is an integer.
            bool hex = digits.Length > 1 && digits[0] == '0' && (digits[1] == 'x' || digits[1] == 'X' || digits[1] == 'b' || digits[1] == 'B');
            // "1.5", "1e3", "2f" and "3m" are real literals.
            bool real = !hex && (digits.IndexOf('.') > -1 || digits.IndexOfAny(new[] { 'e', 'E', 'f', 'F', 'd', 'D', 'm', 'M' }) > -1);
            return real ? "real" : "integer";
        }

        return "";
    }

    private static bool IsArrayArgument(string argument)
    {
        return StringExtensions.StartsWithOrdinal(argument, "new ") && argument.IndexOf('[') > -1 || argument.StartsWith('[') || argument == "null";
    }

    private static bool StartsWithModifier(string argument, string modifier)
    {
        // The modifier must be followed by white space, so "refCount" is not a ref argument.
        return StringExtensions.StartsWithOrdinal(argument, modifier) && argument.Length > modifier.Length && char.IsWhiteSpace(argument[modifier.Length]);
    }

    /// <summary>Index of the ':' of a named argument ("name: value"); -1 if the argument is not named.</summary>
    private static int NamedArgumentColon(string argument)
    {
        string name = IdentifierScanning.IdentifierAt(argument, 0);
        if (name.Length == 0)
            return -1;

        int i = name.Length;
        while (i < argument.Length && char.IsWhiteSpace(argument[i]))
            i++;

        // "::" is an alias qualifier ("global::X"), not a named argument.
        return i < argument.Length && argument[i] == ':' && (i + 1 >= argument.Length || argument[i + 1] != ':') ? i : -1;
    }

    private static string StripSystem(string typeName)
    {
        return StringExtensions.StartsWithOrdinal(typeName, "System.") ? typeName.Substring("System.".Length) : typeName;
    }
}
