/// <summary>The built-in numeric types and their implicit conversions, and the type of an argument expression, as overload matching needs them.</summary>
internal static class TypeUtility
{
    /// <summary>The integral types in order of width (the order in which the narrower converts to the wider, signedness aside).</summary>
    private static readonly DataType[] IntegralTypes = { DataType.UnsignedShort, DataType.Int, DataType.UnsignedInt, DataType.Long, DataType.UnsignedLong };

    public static bool IsIntegral(DataType type) => Array.IndexOf(IntegralTypes, type) > -1;

    public static bool IsNumericType(DataType type)
        => IsIntegral(type) || type == DataType.Float || type == DataType.Double || type == DataType.Decimal;

    /// <summary>Whether C# converts a value of type <paramref name="from"/> to <paramref name="to"/> implicitly.</summary>
    public static bool CanConvertImplicitly(DataType from, DataType to)
    {
        if (from == to)
        {
            return true;
        }
        switch (from)
        {
            case DataType.Char:
            case DataType.UnsignedShort:
                return IsIntegral(to) || to == DataType.Float || to == DataType.Double || to == DataType.Decimal;
            case DataType.Int:
                return to == DataType.Long || to == DataType.Float || to == DataType.Double || to == DataType.Decimal;
            case DataType.UnsignedInt:
                return to == DataType.Long || to == DataType.UnsignedLong || to == DataType.Float || to == DataType.Double || to == DataType.Decimal;
            case DataType.Long:
            case DataType.UnsignedLong:
                return to == DataType.Float || to == DataType.Double || to == DataType.Decimal;
            case DataType.Float:
                return to == DataType.Double;
            default:
                return false;
        }
    }

    /// <summary>The one of the two types that the other converts to implicitly; None when neither does.</summary>
    public static DataType GetWiderType(DataType first, DataType second)
    {
        if (CanConvertImplicitly(first, second))
        {
            return second;
        }
        if (CanConvertImplicitly(second, first))
        {
            return first;
        }
        return DataType.None;
    }

    /// <summary>Whether the first name is the second one or its unqualified end.</summary>
    public static bool IsQualifiedFormOf(string shortName, string fullName) => TypeHelpers.IsShortNameOf(shortName, fullName);

    public static bool IsNullableType(string typeName)
    {
        string name = (typeName ?? "").Trim();
        return name == "Nullable" || name == "System.Nullable" || name == "global::System.Nullable";
    }

    /// <summary>The built-in data type of a type name; None for other types.</summary>
    public static DataType GetDataType(string typeName) => DataType.FromTypeName(typeName);

    /// <summary>The type of an argument expression split into name, type arguments and array suffix; all "" when it isn't known.</summary>
    public static void ParseTypeExpression(string expression, out string typeName, out string typeArguments, out string arraySuffix, bool asTypeName, bool visualBasicArrays)
        => ExpressionTypeInference.TryInferType(expression, out typeName, out typeArguments, out arraySuffix, asTypeName, visualBasicArrays);
}
