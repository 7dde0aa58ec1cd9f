namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="StringExtensions"/> under the other names that first-commit callers use.</summary>
public static partial class StringExtensions
{
    /// <summary>Replaces count characters at index (ReplaceRange under the name IdentifierInfo and the interpolation converter call).</summary>
    public static string ReplaceAt(this string text, int index, int count, string replacement) => ReplaceRange(text, index, count, replacement);
}
