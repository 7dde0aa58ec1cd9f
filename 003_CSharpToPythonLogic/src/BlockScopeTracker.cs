/*
 * Counts brace nesting line by line so a caller can tell when a block it entered has closed, while
 * ignoring braces inside inactive preprocessor branches. ProcessLine changes Depth for brace
 * lines. Every other line goes to TrackPreprocessorDirective, which keeps a stack of branch states
 * that ProcessLine checks first.
 */
using System;

internal sealed class BlockScopeTracker
{
    private int _conditionalDepth = 0;
    private System.Collections.Generic.Stack<bool> _activeBranches = new System.Collections.Generic.Stack<bool>();
    public int Depth { get; private set; }
    public BlockScopeTracker()
    {
    }
    public BlockScopeTracker(int depth)
    {
        Depth = depth;
    }
    /// <summary>
    /// Expects a trimmed line. Starting from Depth 1, "{" gives 2, "}" gives 1, and a second "}"
    /// gives 0 with isScopeClosed set. Returns true only when Depth changed.
    /// </summary>
    public bool ProcessLine(string line, out bool isScopeClosed)
    {
        isScopeClosed = false;
        if (line.Length == 0)
        {
            return false;
        }
        else if (_activeBranches.Count == 0 || _activeBranches.Peek())
        {
            if (line.StartsWith('}'))
            {
                Depth--;
                if (Depth <= 0)
                {
                    isScopeClosed = true;
                }
                return true;
            }
            if (line == "{" || (line.EndsWith('{') && !LineHelper.StartsWithKeyword(line, CodeKeywords.BlockKeyword)))
            {
                Depth++;
                return true;
            }
        }
        TrackPreprocessorDirective(line);
        return false;
    }
    private void TrackPreprocessorDirective(string line)
    {
        if (line.Length == 0)
        {
            return;
        }
        else if (LineHelper.StartsWithKeyword(line, "#if"))
        {
            _conditionalDepth++;
            // A nested #if is active only if its enclosing branch is; at top level it counts as
            // active.
            _activeBranches.Push(_activeBranches.Count == 0 || _activeBranches.Peek());
            return;
        }
        else if (LineHelper.StartsWithKeyword(line, "#elif") || LineHelper.StartsWithKeyword(line, "#else"))
        {
            if (_activeBranches.Count > 0)
            {
                _ = _activeBranches.Pop();
            }
            // Every #elif or #else branch is marked inactive, so braces are counted only in the
            // first branch of a group.
            _activeBranches.Push(false);
            return;
        }
        else if (LineHelper.StartsWithKeyword(line, "#endif"))
        {
            if (_conditionalDepth > 0)
            {
                _conditionalDepth--;
            }
            if (_activeBranches.Count > 0)
            {
                _ = _activeBranches.Pop();
            }
            return;
        }
    }
}
