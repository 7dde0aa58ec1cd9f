/// <summary>
/// Records that the current line uses a feature the conversion does not handle (a <see cref="ConversionNotes"/> issue).
/// </summary>
internal static class Progress
{
    public static void IsFunctionNeeded(IssueID issue) => ConversionNotes.Add(issue);
}
