namespace CSharpToPythonLogic;

/// <summary>
/// The state that the main pass restarts as it moves through the code (GlobalState): before each statement, where a
/// class or struct begins or ends, and where a method ends.
/// </summary>
public static partial class GlobalState
{
    /// <summary>
    /// A statement begins: the locals that the last statement recorded for itself alone (attached to no scope) are
    /// dropped, and so are the variable and member lookups cached by expression, which the locals declared or gone
    /// since may answer otherwise now.
    /// </summary>
    internal static void BeginStatement()
    {
        // Caches are dropped with the locals, since a cached answer could name a local removed
        // just now.
        UserSymbolTable.Instance.RemoveUnscopedLocals();
        UserSymbolTable.Instance.ClearLookupCaches();
    }

    /// <summary>A class or struct begins or ends: no method is open, so no local is left, and the anonymous types start again.</summary>
    internal static void BeginOrEndType()
    {
        // Locals are cleared here as well as at EndMethod, so none carries from one type into the
        // next.
        UserSymbolTable.Instance.ClearLocalVariables();
        AnonymousTypeClasses._g9();
    }

    /// <summary>A method ends: its parameters and locals go out of scope, and the anonymous type written last in it is forgotten.</summary>
    internal static void EndMethod()
    {
        UserSymbolTable.Instance.ClearLocalVariables();
        AnonymousTypeClasses._g9();
    }

    #region Obfuscated names

    /// <summary>
    /// Runs exactly the steps of EndMethod.
    /// </summary>
    internal static void _g9() => EndMethod();

    #endregion
}
