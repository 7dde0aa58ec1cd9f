namespace CSharpToPythonLogic;

internal static class IdentifierHelpers
{
    public static bool IsIdentifier(string text) => _g1269._g1274(text);
}
