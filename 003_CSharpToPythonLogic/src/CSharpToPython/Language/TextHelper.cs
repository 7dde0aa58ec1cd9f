/*
 * Gathers the ordinal string operations and the LineScanner word searches that statement handling
 * uses under one set of names, most of them one-line forwards. The three methods with bodies work
 * on single lines of code. One cuts a statement at its first "//", one drops white space outside
 * literals while keeping literal text intact, and one splits an assembly-qualified type name into
 * type, assembly and namespace.
 */
using System.Text;

namespace CSharpToPythonLogic;

/// <summary>Plain ordinal string operations on statements, plus code-aware word look-ups done by <see cref="LineScanner"/>.</summary>
internal static class TextHelper
{
    /// <summary>
    /// StartsWith and StartsWithText go to the same ordinal comparison, as do the EndsWith
    /// variants, so none of them ignores case or culture.
    /// </summary>
    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool StartsWithText(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool EndsWith(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);

    public static bool EndsWith(ReadOnlySpan<char> text, string value) => StringExtensions.EndsWithOrdinal(text, value);

    public static bool EndsWithText(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);

    public static bool Contains(string text, string value) => StringExtensions.IndexOfOrdinal(text, value) > -1;

    public static int IndexOf(string text, string value) => StringExtensions.IndexOfOrdinal(text, value);

    public static int IndexOf(string text, string value, int startIndex) => StringBuilderCSharp.IndexOf(text, value, startIndex);

    public static int LastIndexOf(string text, string value) => StringExtensions.LastIndexOfOrdinal(text, value);

    public static int LastIndexOf(string text, string value, int startIndex) => StringBuilderCSharp.LastIndexOf(text, value, startIndex);

    public static string ReplaceRange(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    public static int CountOf(string text, char value) => LineScanner.CountOccurrences(text, value.ToString());

    public static string Repeat(int count, string text) => LineScanner.Repeat(count, text);

    public static bool IsWordAt(string text, int index, string word, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, word, skipWhiteSpace, caseSensitive);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>
    /// This is the same word search as the overload above, with the arguments reordered and
    /// matching always case-sensitive.
    /// </summary>
    public static int IndexOfWord(string text, int startIndex, string word) => LineScanner.IndexOfWord(text, word, startIndex, true);

    public static int IndexOfIdentifier(string text, string identifier, int startIndex) => LineScanner.IndexOfWord(text, identifier, startIndex, true);

    public static char GetCharBefore(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    /// <summary>The first non-white-space character after index; '\0' if there is none.</summary>
    public static char GetCharAfter(string text, int index) => LineScanner.NextNonSpaceChar(text, index + 1);

    /// <summary>The statement on a line: without indentation, trailing white space or a trailing // comment.</summary>
    public static string GetStatement(string line)
    {
        int comment = LineScanner.IndexOf(line, "//", 0, true);
        if (comment > -1)
            line = line.Substring(0, comment);

        // Trimming after the cut also removes the spaces before the comment: "  x = 1; // y" gives
        // "x = 1;".
        return line.Trim();
    }

    /// <summary>The text with all white space outside literals removed ("{ get; } = 0" gives "{get;}=0").</summary>
    public static string StripExtraSpacing(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            // Only these four characters can open a literal, so ClosingDelimiterIndex is asked
            // only at them.
            if (c == '"' || c == '\'' || c == '@' || c == '$')
            {
                int end = LineScanner.ClosingDelimiterIndex(text, i);
                // A closed literal is copied whole, inner spaces included, and the scan resumes
                // after its last character.
                if (end > -1)
                {
                    result.Append(text, i, end - i + 1);
                    i = end + 1;
                    continue;
                }

                // An unclosed quote runs to the end of the text, so the rest is kept as it is: "a
                // = \"b c" gives "a=\"b c".
                if (c == '"' || c == '\'')
                {
                    result.Append(text, i, text.Length - i);
                    break;
                }
            }

            // An '@' or '$' that opens no literal falls through to here and is kept like any other
            // non-space character.
            if (!char.IsWhiteSpace(c))
                result.Append(c);
            i++;
        }

        return result.ToString();
    }

    /// <summary>
    /// Splits an assembly-qualified type name ("Namespace.Type, Assembly, Version=...") into the simple type name,
    /// the assembly name and the namespace; missing parts are "".
    /// </summary>
    public static void SplitQualifiedName(string qualifiedName, out string typeName, out string assemblyName, out string namespaceName)
    {
        // parts[0] is the type name and parts[1] the assembly; later parts, such as a version, are
        // ignored.
        List<string> parts = LineScanner.SplitOutsideLiterals(qualifiedName, ',', true);
        string fullName = parts[0];
        assemblyName = parts.Count > 1 ? parts[1] : "";

        // The namespace ends at the last dot before the first '<', '[' or '`', so dots inside type
        // arguments are not used: "System.Collections.Generic.List`1" gives "List`1" and
        // "System.Collections.Generic".
        int genericStart = fullName.IndexOfAny(new[] { '<', '[', '`' });
        // Math.Max keeps the search start at 0 when the name begins with such a mark, and
        // LastIndexOf then finds no dot.
        int lastDot = genericStart < 0 ? fullName.LastIndexOf('.') : fullName.LastIndexOf('.', Math.Max(genericStart - 1, 0));
        if (lastDot < 0)
        {
            typeName = fullName;
            namespaceName = "";
        }
        else
        {
            typeName = fullName.Substring(lastDot + 1);
            namespaceName = fullName.Substring(0, lastDot);
        }
    }
}
