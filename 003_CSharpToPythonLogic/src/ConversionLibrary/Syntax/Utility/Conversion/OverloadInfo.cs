/// <summary>One overload of a member: how many arguments it takes and the type of its result.</summary>
internal sealed class OverloadInfo
{
    public OverloadInfo(MethodSignature signature, string resultTypeName)
    {
        Signature = signature;
        ResultTypeName = resultTypeName ?? "";
    }

    public MethodSignature Signature { get; }
    public string ResultTypeName { get; }

    public bool AcceptsArgumentCount(int count) => Signature.AcceptsArgumentCount(count);
}
