namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="StringExtensions"/> under the ids the converter passes use (StringExtensions).</summary>
public static partial class StringExtensions
{
    /// <summary>
    /// These forward unchanged to the ordinal helpers. Keep each overload matching its target so
    /// existing callers bind to the same member.
    /// </summary>
    internal static bool _g839(this string text, string value) => StartsWithOrdinal(text, value);
    internal static bool _g839(this ReadOnlySpan<char> text, string value) => StartsWithOrdinal(text, value);
    internal static int _g843(this string text, string value) => IndexOfOrdinal(text, value);
    internal static int _g843(this string text, string value, int startIndex) => IndexOfOrdinal(text, value, startIndex);
}
