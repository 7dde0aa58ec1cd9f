/// <summary>Constant patterns in switch expressions and case labels.</summary>
internal static class ConstantPatterns
{
    /// <summary>
    /// Whether the pattern is a constant that is not a literal: <c>null</c>, <c>true</c>, <c>false</c>, a signed number,
    /// or a named constant such as <c>Color.Red</c> or <c>int.MaxValue</c>.
    /// </summary>
    public static bool IsConstant(string pattern)
    {
        string text = pattern.Trim();
        // "default" is also accepted as a constant.
        if (text == "null" || text == "true" || text == "false" || text == "default")
            return true;
        // A lone "-" or "+" is rejected by the length check; "-1" is checked as the number "1".
        if (text.Length > 1 && (text[0] == '-' || text[0] == '+'))
            return CSNumber.IsNumericType(text.Substring(1).Trim());
        // A named constant needs a dot after its first character and must not start with a digit,
        // so "1.5" and a bare "Red" are not taken here.
        return text.IndexOf('.') > 0 && !char.IsDigit(text[0]) && IdentifierScanning.IsIdentifierOrDottedName(text);
    }
}
