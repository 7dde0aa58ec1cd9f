using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>
/// The base of the converters that walk type declarations: the stack of the type definitions being converted,
/// outermost at the bottom.
/// </summary>
internal abstract class ConverterBase
{
    protected Stack<TypeDefinition> TypeStack { get; private set; } = new Stack<TypeDefinition>();

    /// <summary>Starts over: no type is being converted. With <paramref name="resetAll"/> the symbol lookup caches are dropped too.</summary>
    protected void ResetState(bool resetAll)
    {
        TypeStack.Clear();
        if (resetAll)
            StartMemberTracking();
    }

    /// <summary>Gives the type just pushed its full name: the namespace being converted and the names of the types around it.</summary>
    protected void BeginTypeScope()
    {
        if (TypeStack.Count == 0)
            return;
        TypeDefinition[] types = TypeStack.ToArray();
        string fullName = TypeContext.Instance.NamespaceName;
        for (int i = types.Length - 1; i >= 0; i--)
            fullName = fullName.Length > 0 ? fullName + "." + types[i].Name : types[i].Name;
        types[0].FullName = fullName;
    }

    /// <summary>
    /// A new type's members are looked up from here on: the member lookups cached for the previous type (cached by
    /// name only) are dropped.
    /// </summary>
    protected void StartMemberTracking()
    {
        UserSymbolTable.Instance.ClearFieldAndMethodCaches();
        UserSymbolTable.Instance.ClearLookupCaches();
    }

    /// <summary>A copy with its own stack of copied type definitions.</summary>
    public ConverterBase Clone
    {
        get
        {
            ConverterBase copy = (ConverterBase)MemberwiseClone();
            TypeDefinition[] types = TypeStack.ToArray();
            copy.TypeStack = new Stack<TypeDefinition>();
            for (int i = types.Length - 1; i >= 0; i--)
                copy.TypeStack.Push(types[i].Clone);
            return copy;
        }
    }
}
