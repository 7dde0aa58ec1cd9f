/// <summary>
/// Forwards whole-word replacement to LineScanner.ReplaceWord with its arguments unchanged.
/// </summary>
internal static class StringReplacer
{
    public static string ReplaceWholeWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);
}
