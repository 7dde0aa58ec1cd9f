/// <summary>Where a member declaration was read: its line index and its complete text (joined when it spans lines).</summary>
internal sealed class DeclarationInfo
{
    public DeclarationInfo(int lineIndex, string text)
    {
        LineIndex = lineIndex;
        Text = text ?? "";
    }

    public int LineIndex { get; }
    public string Text { get; }
}
