using System.Collections.Generic;

/// <summary>
/// The scopes of the code's own declarations, innermost first, which the parent dispatch visits forwards; the first
/// scope is the class being converted, the others are classes around or beyond it.
/// </summary>
public class SequenceVisitor
{
    internal List<IScopeInfo> Scopes { get; } = new List<IScopeInfo>();

    public void Clear()
    {
        Scopes.Clear();
    }

    /// <summary>True when the scope is not the class being converted (a symbol found there comes from another class).</summary>
    internal bool IsSymbolFromExternalClass(IScopeInfo scope) => Scopes.IndexOf(scope) != 0;
}
