/// <summary>
/// Thin wrappers over IdentifierScanning.
/// </summary>
internal static class WordHelper
{
    public static string IdentifierAt(string text, int index) => IdentifierScanning.IdentifierAt(text, index);

    /// <summary>The word starting at index; a negative index means the last word of the text.</summary>
    public static string WordAt(string text, int index) => index < 0 ? IdentifierScanning.IdentifierBefore(text, index) : IdentifierScanning.IdentifierAt(text, index);

    public static string WordBefore(string text, int index) => IdentifierScanning.IdentifierBefore(text, index);
}
