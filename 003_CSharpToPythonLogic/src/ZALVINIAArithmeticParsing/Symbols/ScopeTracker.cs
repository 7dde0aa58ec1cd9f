using System.Collections.Generic;

/// <summary>The block scopes of the local variables.</summary>
internal static class ScopeTracker
{
    /// <summary>Drops the local variables declared in the block scope at the depth and in the blocks nested in it.</summary>
    public static void ExitScope(int depth, List<VariableSymbol> localVariables)
    {
        for (int i = localVariables.Count - 1; i >= 0; i--)
        {
            if (localVariables[i].ScopeDepth >= depth)
                localVariables.RemoveAt(i);
        }
    }
}
