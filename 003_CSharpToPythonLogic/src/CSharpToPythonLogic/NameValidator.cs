internal static class NameValidator
{
    public static bool IsValid(string name) => _g1269._g1274(name);
}
