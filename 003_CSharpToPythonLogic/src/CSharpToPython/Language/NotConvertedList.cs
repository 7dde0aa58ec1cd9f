/// <summary>
/// Records a conversion issue by passing its IssueID to ConversionNotes.
/// </summary>
internal static class NotConvertedList
{
    public static void AddToNotConverted(IssueID issue) => ConversionNotes.Add(issue);
}
