/// <summary>Notes about C# statements that the operator conversion leaves untranslated.</summary>
internal static class CSharpConverter
{
    /// <summary>Records the problem, so that a comment about it is added to the converted code.</summary>
    public static void AddCommentAboutUntranslatedCStatement(IssueID problem)
        => ConversionNotes.Add(problem);
}
