/// <summary>A block statement that is open in the method being converted: a loop, a for loop or a try block.</summary>
internal sealed class Block
{
    public Block(bool isLoop, bool isForLoop, bool isTry)
    {
        IsLoop = isLoop;
        IsForLoop = isForLoop;
        IsTry = isTry;
    }

    public bool IsLoop { get; }
    public bool IsForLoop { get; }
    public bool IsTry { get; }
}
