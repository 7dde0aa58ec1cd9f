using System.Collections.Generic;

/// <summary>
/// Brace depths of nested blocks (types, namespaces) read line by line: <see cref="Start"/> begins a block at its
/// declaration, every '{' and '}' line goes to <see cref="Open"/> and <see cref="Close"/>, and when <see cref="Depth"/>
/// is back to 0 the block has ended; <see cref="Reset"/> then returns to the enclosing block.
/// </summary>
internal sealed class BraceCounter
{
    private readonly Stack<int> depths = new Stack<int>();

    /// <summary>The brace depth inside the innermost started block; -1 when no block is started.</summary>
    public int Depth => depths.Count > 0 ? depths.Peek() : -1;

    public void Start()
    {
        depths.Push(0);
    }

    public void Open()
    {
        if (depths.Count > 0)
            depths.Push(depths.Pop() + 1);
    }

    public void Close()
    {
        if (depths.Count > 0 && depths.Peek() > 0)
            depths.Push(depths.Pop() - 1);
    }

    public void Reset()
    {
        if (depths.Count > 0)
            depths.Pop();
    }
}
