/// <summary>
/// Reads what a licence code holds. The licence format is known nowhere (none of the three parts has it, and no key
/// is made here), so no code decodes: none is listed as revoked, no id has a term, and a code gives no id range
/// and no expiry. With <see cref="LicenseFormat"/> this keeps every code invalid: the program runs as the Free Edition.
/// </summary>
internal static class LicenseDecoder
{
    public static bool IsRevoked(string code, string id)
    {
        return false;
    }

    public static bool TryGetTerm(string id, out int months)
    {
        months = 0;
        return false;
    }

    public static void GetIdRange(string code, out int lower, out int upper)
    {
        lower = 0;
        upper = 0;
    }

    public static long GetExpiration(string code, out bool isPerpetual, out bool isSingleYear, out bool isTrial)
    {
        isPerpetual = false;
        isSingleYear = false;
        isTrial = false;
        return 0;
    }
}
