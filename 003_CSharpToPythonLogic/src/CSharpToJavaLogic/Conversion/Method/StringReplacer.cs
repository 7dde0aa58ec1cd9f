internal static class StringReplacer
{
    public static string ReplaceWholeWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner._g1995(text, word, replacement, replaceAll, caseSensitive);
}
