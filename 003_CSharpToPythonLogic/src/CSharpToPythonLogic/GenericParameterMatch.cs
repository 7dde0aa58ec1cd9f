/// <summary>
/// Where a parameter's or member's type refers to a generic parameter: the index of the type's (or the method's)
/// generic parameter it is, or the index of the one used among its type arguments; -1 where none.
/// </summary>
internal readonly struct GenericParameterMatch
{
    public int TypeIndex { get; }
    public int TypeArgumentIndex { get; }
    public int MethodIndex { get; }
    public int MethodArgumentIndex { get; }

    public GenericParameterMatch(int typeIndex, int typeArgumentIndex, int methodIndex, int methodArgumentIndex)
    {
        TypeIndex = typeIndex;
        TypeArgumentIndex = typeArgumentIndex;
        MethodIndex = methodIndex;
        MethodArgumentIndex = methodArgumentIndex;
    }
}
