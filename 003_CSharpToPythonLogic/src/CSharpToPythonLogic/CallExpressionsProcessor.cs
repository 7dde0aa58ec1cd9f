using System.Collections.Generic;

internal static class CallExpressionsProcessor
{
    /// <summary>
    /// Adds the descriptions of the problems found in calls and expressions (overloads, integer division, lambdas, embedded assignments).
    /// </summary>
    public static void AddIssueDescriptions(Dictionary<IssueID, IssueInfo> descriptions) => CSharpToPythonConversionWarning.AddProblemReports(descriptions);
}
