/*
 * Turns a const field of a referenced type into C# text that keeps the constant's type. FromField
 * reads the raw value by reflection and picks a cast prefix (the enum's name, or a keyword for
 * integer types with no suffix) and a literal. It relies on FloatText for NaN and the infinities
 * and on Quote to escape strings and chars. A field that is not const, or whose value can't be
 * read, gives null.
 */
using System.Globalization;
using System.Reflection;

/// <summary>
/// A constant of a referenced type. Its value is C# text: ValuePrefix holds the cast that keeps the constant's type
/// where a literal can't ("(byte)", "(System.IO.FileAccess)"), Value the literal ("3", "2L", "\"text\"").
/// </summary>
internal sealed class ConstantInfo
{
    public readonly string _name;

    /// <summary>The full name of the type that declares the constant.</summary>
    public string OwnerName { get; }
    public string ValuePrefix { get; }
    public string Value { get; }

    public ConstantInfo(string ownerName, string name, string valuePrefix, string value)
    {
        OwnerName = ownerName;
        _name = name;
        ValuePrefix = valuePrefix;
        Value = value;
    }

    /// <summary>The constant a literal field holds; null when the field is no constant or its value can't be read.</summary>
    public static ConstantInfo FromField(string ownerName, FieldInfo field)
    {
        // Only literal fields (const fields and enum members) carry a raw constant value, so a
        // static readonly field gives null.
        if (!field.IsLiteral)
        {
            return null;
        }
        object value;
        // Any exception while reading the value makes the field unreadable, which gives null.
        try
        {
            value = field.GetRawConstantValue();
        }
        catch (Exception)
        {
            return null;
        }
        string prefix = "";
        Type fieldType = field.FieldType;
        // An enum's raw value has its underlying integer type, so the enum's name as a cast keeps
        // the type; the integer cases below keep this prefix.
        if (fieldType.IsEnum)
        {
            ReflectionHelper.GetTypeNames(fieldType, out _, out string enumName);
            prefix = "(" + enumName + ")";
        }
        string text;
        switch (value)
        {
            case null:
                text = "null";
                break;
            case string stringValue:
                text = Quote(stringValue, '"');
                break;
            case char charValue:
                text = Quote(charValue.ToString(), '\'');
                break;
            case bool boolValue:
                text = boolValue ? "true" : "false";
                break;
            // These four types have no literal suffix, so a cast keeps the type unless an enum
            // cast is already set: a byte const 3 gives "(byte)" and "3".
            case byte:
                prefix = prefix.Length > 0 ? prefix : "(byte)";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
                break;
            case sbyte:
                prefix = prefix.Length > 0 ? prefix : "(sbyte)";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
                break;
            case short:
                prefix = prefix.Length > 0 ? prefix : "(short)";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
                break;
            case ushort:
                prefix = prefix.Length > 0 ? prefix : "(ushort)";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
                break;
            // These types use a suffix instead, left off under an enum cast that already fixes the
            // type: a long 2 gives "2L".
            case uint uintValue:
                text = uintValue.ToString(CultureInfo.InvariantCulture) + (prefix.Length > 0 ? "" : "U");
                break;
            case long longValue:
                text = longValue.ToString(CultureInfo.InvariantCulture) + (prefix.Length > 0 ? "" : "L");
                break;
            case ulong ulongValue:
                text = ulongValue.ToString(CultureInfo.InvariantCulture) + (prefix.Length > 0 ? "" : "UL");
                break;
            // "R" writes text that parses back to the same number; NaN and the infinities have no
            // literal, so they become named constants such as "double.NaN".
            case float floatValue:
                text = FloatText(float.IsNaN(floatValue), float.IsPositiveInfinity(floatValue),
                    float.IsNegativeInfinity(floatValue), "float", floatValue.ToString("R", CultureInfo.InvariantCulture) + "F");
                break;
            case double doubleValue:
                text = FloatText(double.IsNaN(doubleValue), double.IsPositiveInfinity(doubleValue),
                    double.IsNegativeInfinity(doubleValue), "double", doubleValue.ToString("R", CultureInfo.InvariantCulture) + "D");
                break;
            case decimal decimalValue:
                text = decimalValue.ToString(CultureInfo.InvariantCulture) + "M";
                break;
            // An int lands here and needs no suffix or cast, as an unsuffixed integer literal in
            // its range is an int.
            default:
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
                break;
        }
        // A negative number after a cast goes in parentheses, so an sbyte -5 gives "(sbyte)" and
        // "(-5)".
        if (prefix.Length > 0 && text.StartsWith('-'))
        {
            text = "(" + text + ")";
        }
        return new ConstantInfo(ownerName, field.Name, prefix, text);
    }

    private static string FloatText(bool isNaN, bool isPositiveInfinity, bool isNegativeInfinity, string keyword, string literal)
    {
        if (isNaN)
        {
            return keyword + ".NaN";
        }
        if (isPositiveInfinity)
        {
            return keyword + ".PositiveInfinity";
        }
        if (isNegativeInfinity)
        {
            return keyword + ".NegativeInfinity";
        }
        return literal;
    }

    private static string Quote(string text, char quote)
    {
        var builder = new System.Text.StringBuilder(text.Length + 2);
        builder.Append(quote);
        foreach (char c in text)
        {
            switch (c)
            {
                case '\\': builder.Append("\\\\"); break;
                case '\r': builder.Append("\\r"); break;
                case '\n': builder.Append("\\n"); break;
                case '\t': builder.Append("\\t"); break;
                case '\0': builder.Append("\\0"); break;
                default:
                    // Only the enclosing quote is escaped, so an apostrophe inside a string stays
                    // bare.
                    if (c == quote)
                    {
                        builder.Append('\\');
                    }
                    if (char.IsControl(c) || char.IsSurrogate(c) || IsInvisible(char.GetUnicodeCategory(c)))
                    {
                        builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        builder.Append(c);
                    }
                    break;
            }
        }
        builder.Append(quote);
        return builder.ToString();
    }

    private static bool IsInvisible(UnicodeCategory category)
    {
        return category == UnicodeCategory.OtherNotAssigned || category == UnicodeCategory.Format || category == UnicodeCategory.PrivateUse ||
            category == UnicodeCategory.LineSeparator || category == UnicodeCategory.ParagraphSeparator;
    }
}
