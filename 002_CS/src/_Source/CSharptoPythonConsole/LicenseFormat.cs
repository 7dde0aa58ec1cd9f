/// <summary>
/// The form of a licence code. The format is known nowhere, so no code is well formed (see <see cref="LicenseDecoder"/>).
/// </summary>
internal static class LicenseFormat
{
    public static bool IsWellFormed(string code)
    {
        return false;
    }
}
