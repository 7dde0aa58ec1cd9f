/// <summary>A position in the source code: line and column (both from 0).</summary>
internal readonly struct CodeLocation
{
    public CodeLocation(int line, int column)
    {
        Line = line;
        Column = column;
    }

    public int Line { get; }
    public int Column { get; }

    /// <summary>
    /// Formats as "line:column", e.g. "3:7" for the fourth line, eighth column.
    /// </summary>
    public override string ToString() => Line + ":" + Column;
}
