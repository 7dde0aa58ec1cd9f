/// <summary>
/// Reports a conversion warning by adding its issue to ConversionNotes.
/// </summary>
internal static class Warnings
{
    public static void Add(IssueID issue) => ConversionNotes.Add(issue);
}
