/// <summary>Delegate types: those declared in the converted code and the common .NET ones.</summary>
internal static class DelegateTypes
{
    /// <summary>
    /// Membership in this set is not enough on its own: the switch below also checks each name's
    /// number of type arguments.
    /// </summary>
    private static readonly HashSet<string> FrameworkDelegates = new HashSet<string>
    {
        "Action", "Func", "Predicate", "Comparison", "Converter", "EventHandler", "Delegate", "MulticastDelegate",
        "AsyncCallback", "ThreadStart", "ParameterizedThreadStart", "TimerCallback", "WaitCallback", "SendOrPostCallback",
        "PropertyChangedEventHandler", "PropertyChangingEventHandler", "NotifyCollectionChangedEventHandler",
        "UnhandledExceptionEventHandler", "ResolveEventHandler", "AssemblyLoadEventHandler", "ConsoleCancelEventHandler"
    };

    /// <summary>Whether the type with this name and number of type arguments is a delegate type.</summary>
    public static bool IsDelegateType(string typeName, int typeArgumentCount)
    {
        // Type arguments are removed first, so the name is checked against the set and the switch
        // without them; an empty name is never a delegate.
        string name = TypeNameParser.GetNonGenericName(typeName);
        if (name.Length == 0)
            return false;
        // Delegates declared in the converted code are checked first, so one named like a
        // framework delegate follows its own arity.
        if (UserSymbolTable.Instance.IsDelegate(name, typeArgumentCount))
            return true;
        if (!FrameworkDelegates.Contains(name))
            return false;
        switch (name)
        {
            case "Action":
                // Action takes from 0 to 16 type arguments: the plain Action and the generic forms
                // up to 16 parameters.
                return typeArgumentCount <= 16;
            case "Func":
                // Func always has its result type, so 1 (Func<TResult>) up to 17 (16 parameters
                // plus the result).
                return typeArgumentCount >= 1 && typeArgumentCount <= 17;
            case "Predicate":
            case "Comparison":
                return typeArgumentCount == 1;
            case "Converter":
                return typeArgumentCount == 2;
            case "EventHandler":
                // EventHandler takes 0 or 1 type argument.
                return typeArgumentCount <= 1;
            default:
                // The remaining framework names count only when not generic, so "ThreadStart" with
                // 1 type argument gives false.
                return typeArgumentCount == 0;
        }
    }
}
