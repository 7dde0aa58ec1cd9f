using System.Collections.Generic;

/// <summary>The scopes of the classes that the code refers to, which the parent dispatch visits in reverse.</summary>
public class ReverseSequenceVisitor
{
    internal List<IScopeInfo> Scopes { get; } = new List<IScopeInfo>();

    /// <summary>True when the scope belongs to a referenced class (every scope here, once it is registered).</summary>
    internal bool IsSymbolFromExternalClass(IScopeInfo scope) => scope.IsReverse || Scopes.Contains(scope);
}
