//This is needed to permit parameter variables to hide global level or external scope variables.
internal sealed class FunctionVariable
{
    private readonly string _name;
    private readonly bool _isMarked;
    /// <summary>
    /// Index of the type argument that replaces TypeName in ApplyTypeArguments; -1 keeps TypeName.
    /// </summary>
    private readonly int _typeArgIndex;
    private readonly bool _isCopied;
    private readonly int _startIndex;

    public int EndIndex { get; }

    public string TypeName { get; }

    public FunctionVariable(string name, int startIndex, int endIndex, string typeName, int typeArgIndex,
        bool isMarked, bool isCopied)
    {
        _name = name;
        _startIndex = startIndex;
        EndIndex = endIndex;
        TypeName = typeName;
        _typeArgIndex = typeArgIndex;
        _isMarked = isMarked;
        _isCopied = isCopied;
    }

    /// <summary>
    /// Chooses the entry at _typeArgIndex from TypeArgumentLists.Split(typeArgs) when that list is
    /// long enough, and otherwise keeps TypeName. It then registers the variable with
    /// UserSymbolTable._g2258 over its start and end indexes.
    /// </summary>
    public void ApplyTypeArguments(string typeArgs)
    {
        string type = TypeName;
        if (_typeArgIndex > -1 && typeArgs.Length > 0)
        {
            var params_list = TypeArgumentLists.Split(typeArgs);
            if (params_list.Count > _typeArgIndex)
                type = params_list[_typeArgIndex];
        }
        UserSymbolTable._g2258.AddFunctionVariable(_startIndex, EndIndex, _name, type, _isMarked);
    }

    public bool StartsAt(int index)
    {
        return _startIndex == index;
    }

    public bool HasName(string name)
    {
        return _name == name;
    }

    /// <summary>
    /// Passes endIndex, the stored start index and the "get"/"set" names to
    /// DotNetMemberCalls.ConvertIndexerToAccessorCalls, which can rewrite code through the ref.
    /// </summary>
    public void ReplaceAccessors(ref string code, string name, ref int startIndex, ref int endIndex)
    {
        DotNetMemberCalls.ConvertIndexerToAccessorCalls(ref code, endIndex, _startIndex, "get", "set");
    }
}
