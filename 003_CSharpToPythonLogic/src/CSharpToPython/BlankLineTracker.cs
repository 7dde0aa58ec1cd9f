/// <summary>Counts the blank lines that are held back while converting a method, to be written before the next code line.</summary>
internal sealed class BlankLineTracker
{
    public int PendingBlankLines { get; set; }

    public void ClearBlankLines() => PendingBlankLines = 0;
}
