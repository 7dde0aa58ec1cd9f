namespace CSharpToPythonLogic;

/// <summary>Members of <see cref="StringExtensions"/> under other names.</summary>
public static partial class StringExtensions
{
    /// <summary>Replaces count characters at index, as ReplaceRange does.</summary>
    public static string ReplaceAt(this string text, int index, int count, string replacement) => ReplaceRange(text, index, count, replacement);
}
