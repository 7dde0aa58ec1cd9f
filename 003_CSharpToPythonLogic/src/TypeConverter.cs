/// <summary>The declared type of a member, in the form the converted code tracks it.</summary>
internal static class TypeConverter
{
    private static readonly string[] TypeKeywords =
    {
        "bool", "byte", "sbyte", "char", "short", "ushort", "int", "uint", "long", "ulong", "nint", "nuint",
        "float", "double", "decimal", "string", "object"
    };

    /// <summary>
    /// Splits the declared type into its name, its type argument list ("&lt;...&gt;", "" for none) and its array or
    /// nullable suffix ("[]", "?", "" for none), the parts written in one form: a using alias stands for its target,
    /// "global::" is dropped, a System type that C# names by a keyword gets the keyword ("System.Int32" is "int"), and
    /// <c>Nullable&lt;T&gt;</c> is T with the suffix "?". The type arguments are converted alike.
    /// </summary>
    public static void ConvertType(string typeName, out string name, out string typeArguments, out string suffix)
    {
        string text = (typeName ?? "").Trim();
        if (text.StartsWith("global::", StringComparison.Ordinal))
            text = text.Substring("global::".Length);

        TypeNameParser.SplitTypeName(text, out name, out typeArguments, out suffix);
        name = name.Replace(" ", "");
        suffix = suffix.Replace(" ", "");
        if (name.StartsWith("global::", StringComparison.Ordinal))
            name = name.Substring("global::".Length);

        if (TypeAliases.TryResolve(name, typeArguments, out string aliasName, out string aliasTypeArguments))
        {
            TypeNameParser.SplitTypeName(aliasName + aliasTypeArguments, out name, out typeArguments, out string aliasSuffix);
            suffix = aliasSuffix.Replace(" ", "") + suffix;
        }

        if ((name == "Nullable" || name == "System.Nullable") && TypeNameParser.CountTypeArguments(typeArguments) == 1)
        {
            ConvertType(TypeNameParser.SplitTypeArguments(typeArguments)[0], out name, out typeArguments, out string valueSuffix);
            suffix = valueSuffix + (valueSuffix.EndsWith('?') ? "" : "?") + suffix;
            return;
        }

        name = KeywordName(name);

        if (typeArguments.Length > 0)
        {
            List<string> arguments = TypeNameParser.SplitTypeArguments(typeArguments);
            for (int i = 0; i < arguments.Count; i++)
            {
                if (arguments[i].Length == 0)
                    continue;
                ConvertType(arguments[i], out string argumentName, out string argumentTypeArguments, out string argumentSuffix);
                arguments[i] = argumentName + argumentTypeArguments + argumentSuffix;
            }
            typeArguments = "<" + string.Join(", ", arguments) + ">";
        }
    }

    /// <summary>The C# keyword of a System type given by its System name ("System.String" or "String" give "string").</summary>
    private static string KeywordName(string name)
    {
        string systemName = name.StartsWith("System.", StringComparison.Ordinal) ? name : "System." + name;
        foreach (string keyword in TypeKeywords)
        {
            if (BuiltInTypes.GetSystemName(keyword) == systemName)
                return keyword;
        }
        return name;
    }
}
