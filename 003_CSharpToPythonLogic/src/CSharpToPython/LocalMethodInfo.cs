/// <summary>
/// What the conversion tracks inside the method being converted: the open scopes and blocks that decide the
/// Python indentation, the TypeVar names the method needs, and the blank lines waiting to be written.
/// </summary>
internal sealed class LocalMethodInfo
{
    public Stack<string> OpenScopes { get; } = new Stack<string>();
    public Stack<Block> OpenBlocks { get; } = new Stack<Block>();
    public List<string> TypeVars { get; } = new List<string>();
    public BlankLineTracker IndentationTracker { get; } = new BlankLineTracker();
}
