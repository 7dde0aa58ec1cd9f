/// <summary>
/// Where the conversion stands in a block: at its header (the kind of block is still open), or waiting for its closing brace.
/// </summary>
public enum BlockState
{
    HeaderState,
    WaitingForClosingBrace,
    WaitingForBlockType = HeaderState
}
