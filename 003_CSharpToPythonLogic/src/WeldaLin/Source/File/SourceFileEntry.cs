/// <summary>
/// Read-only record of four strings fixed by the constructor: a name, its text, a detail and the
/// name of its source file.
/// </summary>
internal sealed class SourceFileEntry
{
    public string _name { get; }
    public string Text { get; }
    public string Detail { get; }
    public string SourceFileName { get; }

    public SourceFileEntry(string name, string text, string detail, string sourceFileName)
    {
        _name = name;
        Text = text;
        Detail = detail;
        SourceFileName = sourceFileName;
    }
}
