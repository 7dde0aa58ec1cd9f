internal static class NameValidator
{
    public static bool IsValid(string name) => IdentifierScanning._g1274(name);
}
