namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="StringExtensions"/> under the ids the converter passes use (_g832).</summary>
public static partial class StringExtensions
{
    internal static int _g834(this string text, int startIndex) => LastIndexOfSlash(text, startIndex);
    internal static string Copyright_LorriVik_g836(this string text) => RemoveSpaces(text);
    internal static string _g837(this string text, int index, int count, string replacement) => ReplaceRange(text, index, count, replacement);
    internal static string _g838(this string text, int index, char replacement) => ReplaceAt(text, index, replacement);
    internal static bool _g839(this string text, string value) => StartsWithOrdinal(text, value);
    internal static bool _g839(this ReadOnlySpan<char> text, string value) => StartsWithOrdinal(text, value);
    internal static bool Copyright_LorriVik_g841(this string text, string value) => EndsWithOrdinal(text, value);
    internal static bool _g842(this string text, string value) => EndsWithIgnoreCase(text, value);
    internal static int _g843(this string text, string value) => IndexOfOrdinal(text, value);
    internal static int _g843(this string text, string value, int startIndex) => IndexOfOrdinal(text, value, startIndex);
    internal static int _g844(this string text, string value) => IndexOfIgnoreCase(text, value);
    internal static int _g848(this string text, string value, int startIndex) => LastIndexOfOrdinal(text, value, startIndex);
}
