using System.Collections.Generic;

internal static class IntermediateHelpers
{
    /// <summary>
    /// Adds the descriptions of the C# language features (keywords, modifiers, operators) that are not converted.
    /// </summary>
    public static void AddIssueDescriptionsForKeywords(Dictionary<IssueID, IssueInfo> descriptions) => IssueDefinitions.AddUnsupportedFeatureIssues(descriptions);
}
