/// <summary>A source token met by the final pass: its text and its index among the source tokens.</summary>
internal sealed class TokenContainer
{
    public TokenContainer(string text, int index)
    {
        Text = text ?? "";
        Index = index;
    }

    public string Text { get; }
    public int Index { get; }

    public override string ToString() => Text;
}
