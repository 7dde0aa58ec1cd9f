/// <summary>Code-aware scanning of statements for line classification; the scanning is done by <see cref="LineScanner"/>.</summary>
internal static class LanguageTextParser
{
    public static string GetIndentation(string line) => LineScanner.Indentation(line);

    public static bool BeginsAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool BeginsAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.OccursAt(text, index, value, skipWhiteSpace);

    public static bool EndsAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.EndsAt(text, index, value, skipWhiteSpace);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    public static List<string> SplitExpression(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static int IndexOf(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOf(text, value, startIndex, caseSensitive);

    public static int IndexOf(string text, char value, int startIndex) => LineScanner.IndexOf(text, value, startIndex);

    public static bool Contains(string text, string value) => LineScanner.IndexOf(text, value, 0, true) > -1;

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>
    /// Both look-ups skip white space and return the nearest non-space character.
    /// </summary>
    public static char Char(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static char PreviousChar(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    /// <summary>
    /// Counts the character through the string search of LineScanner.
    /// </summary>
    public static int CharCount(string text, char value) => LineScanner.CountOccurrences(text, value.ToString());

    /// <summary>True if text is a C# numeric literal, optionally signed (hex, binary, real, with a type suffix).</summary>
    public static bool IsNumericLiteral(string text) => CSNumber.IsNumericType(text);

    /// <summary>True if text is exactly one string literal (regular, verbatim, interpolated or raw).</summary>
    public static bool IsStringLiteral(string text)
    {
        text = text.Trim();
        // The closing delimiter must be the last character, so "\"a\" + \"b\"" is not one literal;
        // a text starting with a quote char is excluded.
        return text.Length > 1 && text[0] != '\'' && LineScanner.ClosingDelimiterIndex(text, 0) == text.Length - 1;
    }

    /// <summary>True if text is exactly one character literal.</summary>
    public static bool IsCharLiteral(string text)
    {
        text = text.Trim();
        // Length above 2 rejects an empty "''".
        return text.Length > 2 && text[0] == '\'' && LineScanner.ClosingDelimiterIndex(text, 0) == text.Length - 1;
    }
}
