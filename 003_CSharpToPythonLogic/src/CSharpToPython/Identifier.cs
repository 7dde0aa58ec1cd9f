/// <summary>
/// Forwards identifier tests and reads to IdentifierScanning: start and part characters, plain or
/// dotted names, and the identifier at an index.
/// </summary>
internal static class Identifier
{
    public static bool IsStart(char c) => IdentifierScanning.IsIdentifierStart(c);

    public static bool IsPart(char c) => IdentifierScanning.IsIdentifierChar(c);

    public static bool IsValid(string text) => IdentifierScanning.IsIdentifierOrDottedName(text);

    public static string ReadAt(string text, int index) => IdentifierScanning.IdentifierAt(text, index);
}
