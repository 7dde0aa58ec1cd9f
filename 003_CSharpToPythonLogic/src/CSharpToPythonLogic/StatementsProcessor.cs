using System.Collections.Generic;

internal static class StatementsProcessor
{
    /// <summary>
    /// Adds the descriptions of statements that could not be converted at all.
    /// </summary>
    public static void AddIssueDescriptions(Dictionary<IssueID, IssueInfo> descriptions)
    {
        descriptions.Add(IssueID.InvalidSyntax, new IssueInfo("The following line has invalid syntax and was not converted:", DiagnosticType.Task, false));
        descriptions.Add(IssueID.LineCouldNotBeConverted, new IssueInfo("The following line could not be converted:", DiagnosticType.Task, true));
    }
}
