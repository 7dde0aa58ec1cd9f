/// <summary>The C# built-in types: which are numeric, simple or value types, and their System names.</summary>
internal static class BuiltInTypes
{
    public const DataType String = DataType.String;
    public const DataType Char = DataType.Char;

    private static readonly Dictionary<string, string> SystemNames = new Dictionary<string, string>
    {
        ["bool"] = "System.Boolean", ["byte"] = "System.Byte", ["sbyte"] = "System.SByte", ["char"] = "System.Char",
        ["short"] = "System.Int16", ["ushort"] = "System.UInt16", ["int"] = "System.Int32", ["uint"] = "System.UInt32",
        ["long"] = "System.Int64", ["ulong"] = "System.UInt64", ["nint"] = "System.IntPtr", ["nuint"] = "System.UIntPtr",
        ["float"] = "System.Single", ["double"] = "System.Double", ["decimal"] = "System.Decimal",
        ["string"] = "System.String", ["object"] = "System.Object"
    };

    private static readonly HashSet<string> NumericNames = new HashSet<string>
    {
        "byte", "sbyte", "short", "ushort", "int", "uint", "long", "ulong", "nint", "nuint", "float", "double", "decimal"
    };

    private static readonly HashSet<string> OtherValueTypes = new HashSet<string>
    {
        "System.DateTime", "System.TimeSpan", "System.DateTimeOffset", "System.Guid"
    };

    /// <summary>The System name of a C# type keyword ("int" gives "System.Int32"); other names are returned as they are.</summary>
    public static string GetSystemName(string typeName)
        => SystemNames.TryGetValue(typeName.Trim(), out string systemName) ? systemName : typeName;

    public static bool IsNumeric(string typeName)
        => NumericNames.Contains(KeywordOf(typeName));

    /// <summary>True for the C# simple types: the numeric types, bool and char.</summary>
    public static bool IsSimple(string typeName)
    {
        string keyword = KeywordOf(typeName);
        return NumericNames.Contains(keyword) || keyword == "bool" || keyword == "char";
    }

    /// <summary>True for the simple types and the other value types of the System namespace (DateTime, TimeSpan, Guid...).</summary>
    public static bool IsValueType(string typeName)
        => IsSimple(typeName) || OtherValueTypes.Contains(typeName.StartsWith("System.", StringComparison.Ordinal) ? typeName : "System." + typeName);

    /// <summary>The C# keyword of a type given by its keyword or System name ("System.Int32" and "Int32" give "int").</summary>
    private static string KeywordOf(string typeName)
    {
        string name = typeName.Trim();
        if (SystemNames.ContainsKey(name))
            return name;
        string systemName = name.StartsWith("System.", StringComparison.Ordinal) ? name : "System." + name;
        foreach (KeyValuePair<string, string> pair in SystemNames)
        {
            if (pair.Value == systemName)
                return pair.Key;
        }
        return name;
    }
}
