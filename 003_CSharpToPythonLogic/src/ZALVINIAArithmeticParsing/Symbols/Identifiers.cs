internal static class Identifiers
{
    public static bool IsIdentifier(string text) => IdentifierScanning.IsIdentifierOrDottedName(text);

    public static bool IsLetter(char c) => char.IsLetter(c);

    public static string GetIdentifierAt(string text, int index) => IdentifierScanning.IdentifierAt(text, index);

    public static string GetWordAt(string text, int index) => IdentifierScanning.QualifiedIdentifierAt(text, index);

    public static string GetQualifiedNameAt(string text, int index) => IdentifierScanning.QualifiedIdentifierAt(text, index);

    public static string GetLastWord(string text, int index) => IdentifierScanning.IdentifierBefore(text, index);

    public static string GetLastIdentifier(string text, int index) => IdentifierScanning.IdentifierBefore(text, index);

    public static string FirstCharToUpper(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        // Only the first character changes, using invariant culture. Null and "" are returned as
        // they are.
        return char.ToUpperInvariant(text[0]) + text.Substring(1);
    }

    /// <summary>
    /// The identifier ending at index (-1: the end of a declaration such as "int count") as a Python name:
    /// without the verbatim '@', and with a trailing '_' when it is a Python keyword.
    /// </summary>
    public static string ToPythonName(string text, int index)
    {
        // The '@' is removed before the keyword check. So "int @lambda" gives "lambda_", and "int
        // count" stays "count".
        string name = IdentifierScanning.IdentifierBefore(text, index).TrimStart('@');
        if (PythonKeywords.IsReserved(name))
            return name + "_";

        return name;
    }
}
