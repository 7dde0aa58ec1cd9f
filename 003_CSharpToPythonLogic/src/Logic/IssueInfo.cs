/// <summary>
/// How an issue is reported: the text of its note, its severity, and whether the note quotes the original line
/// (done where the converted line no longer shows what the note is about).
/// </summary>
internal sealed class IssueInfo
{
    public string Description { get; }
    public DiagnosticType Severity { get; }
    public bool ShowsOriginalLine { get; }

    public IssueInfo(string description, DiagnosticType severity, bool showsOriginalLine)
    {
        Description = description;
        Severity = severity;
        ShowsOriginalLine = showsOriginalLine;
    }
}
