/// <summary>
/// Gives fixed English phrases for the Free Edition notices, each from its own method. Only
/// ProducedByPrompt is built from another one: it puts FreeEditionTerm after its own words, so
/// changing that term changes both phrases.
/// </summary>
internal static class LicenseMessages
{
    public static string FreeEditionTerm()
    {
        return "Free Edition";
    }

    public static string LimitedToTerm()
    {
        return "is limited";
    }

    public static string UnitTerm()
    {
        return "lines of code per conversion";
    }

    public static string TruncatedUnitTerm()
    {
        return "lines of code per conversion, so the output was truncated";
    }

    public static string ProducedByPrompt()
    {
        return "Produced by the " + FreeEditionTerm();
    }

    public static string PurchasePrompt()
    {
        return "Purchase a Premium Edition license at";
    }
}
