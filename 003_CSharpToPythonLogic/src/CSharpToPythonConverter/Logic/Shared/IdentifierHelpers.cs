namespace CSharpToPythonLogic;

internal static class IdentifierHelpers
{
    public static bool IsIdentifier(string text) => IdentifierScanning._g1274(text);
}
