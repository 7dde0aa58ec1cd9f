/// <summary>
/// Checks a name by passing it unchanged to IdentifierScanning.IsIdentifierOrDottedName and
/// returning its answer.
/// </summary>
internal static class NameValidator
{
    public static bool IsValid(string name) => IdentifierScanning.IsIdentifierOrDottedName(name);
}
