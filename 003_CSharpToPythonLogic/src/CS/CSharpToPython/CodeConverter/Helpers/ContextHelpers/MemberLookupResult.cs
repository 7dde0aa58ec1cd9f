/// <summary>The outcome of looking up a member in a scope: the member found, or none.</summary>
internal sealed class MemberLookupResult
{
    public MemberLookupResult(MemberDeclaration member)
    {
        Member = member;
    }

    public MemberDeclaration Member { get; }

    public bool Found => Member != null;
}
