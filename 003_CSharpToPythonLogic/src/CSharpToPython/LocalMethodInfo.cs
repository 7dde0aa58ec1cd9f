using LorriVik;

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

    /// <summary>
    /// The state of the main pass's converter at the line it converts, from its open blocks (innermost first, as its
    /// stack gives them). A block that Python has no block for (bare braces in a member body, fixed, lock, checked and
    /// unchecked blocks, whose header is dropped or commented out) opens no scope; a namespace does, as it becomes a class,
    /// and so do the braces around the body that a bodiless member (abstract, interface or extern) is given. Every open
    /// statement block is a tracked block; a for statement becomes a single Python loop and a try block keeps its body
    /// one level in, so neither is marked for an indentation of its own.
    /// </summary>
    public static LocalMethodInfo FromBlocks(IEnumerable<ConditionalBlock> openBlocks)
    {
        LocalMethodInfo info = new LocalMethodInfo();
        List<ConditionalBlock> outermostFirst = new List<ConditionalBlock>(openBlocks);
        outermostFirst.Reverse();
        bool inMemberBody = false;
        foreach (ConditionalBlock block in outermostFirst)
        {
            switch (block.Kind)
            {
                case BlockType.UnknownBlock:
                    if (!inMemberBody)
                    {
                        info.OpenScopes.Push(block.Kind.ToString());
                        inMemberBody = true;
                    }
                    continue;
                case BlockType.MethodBlock:
                case BlockType.ConstructorBlock:
                case BlockType.OperatorBlock:
                case BlockType.PropertyBlock:
                    inMemberBody = true;
                    break;
                case BlockType.FixedBlock:
                case BlockType.LockBlock:
                case BlockType.CheckedBlock:
                case BlockType.UncheckedBlock:
                    continue;
            }
            info.OpenScopes.Push(block.Kind.ToString());
            if (IsStatementBlock(block.Kind))
                info.OpenBlocks.Push(new Block(IsLoop(block.Kind), false, false));
        }
        return info;
    }

    private static bool IsLoop(BlockType kind)
        => kind is BlockType.ForBlock or BlockType.ForEachBlock or BlockType.WhileBlock or BlockType.DoWhileBlock;

    private static bool IsStatementBlock(BlockType kind)
        => kind is >= BlockType.IfBlock and <= BlockType.FinallyBlock or BlockType.UsingBlock or BlockType.OtherBlock;
}
