/// <summary>
/// The severity of a reported issue, as IssueInfo.Severity carries it.
/// </summary>
internal enum DiagnosticType
{
    Task,
    Warning,
    Note
}
