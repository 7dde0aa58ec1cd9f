/// <summary>
/// What a reflected member stands for besides itself: the interface it implements explicitly (an index into
/// InterfaceMappings) and the member replacement the options give for it; -1 where none.
/// </summary>
internal sealed class MemberMapping
{
    public int InterfaceIndex { get; }
    public int ReplacementIndex { get; }

    public MemberMapping(int interfaceIndex, int replacementIndex)
    {
        InterfaceIndex = interfaceIndex;
        ReplacementIndex = replacementIndex;
    }
}
