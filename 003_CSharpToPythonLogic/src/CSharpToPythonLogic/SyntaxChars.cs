internal static class SyntaxChars
{
    /// <summary>True for the characters that can follow '[' in an array rank specifier ("[]", "[,]", "[,,]").</summary>
    public static bool IsArrayRankChar(char c) => c == ',' || c == ']';

    /// <summary>
    /// Accepts a dotted name as well as a single identifier.
    /// </summary>
    public static bool IsIdentifierText(string text) => IdentifierScanning.IsIdentifierOrDottedName(text);
}
