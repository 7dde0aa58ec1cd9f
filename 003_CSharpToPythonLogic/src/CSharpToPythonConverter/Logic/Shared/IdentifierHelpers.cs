/*
 * Gives shared converters IdentifierScanning's identifier-or-dotted-name check.
 */
namespace CSharpToPythonLogic;

internal static class IdentifierHelpers
{
    public static bool IsIdentifier(string text) => IdentifierScanning.IsIdentifierOrDottedName(text);
}
