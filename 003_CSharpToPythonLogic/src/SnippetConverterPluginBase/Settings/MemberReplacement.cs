/// <summary>A user replacement of a member of a replaced type: how the original member is used and what replaces it.</summary>
public sealed class MemberReplacement
{
    public string OriginalMemberName { get; }
    public bool OriginalMemberInstance { get; }
    public bool OriginalMemberIsMethodCall { get; }
    public bool OriginalMemberIsConstructorCall { get; }
    public int OriginalArgumentCount { get; }
    public string ReplacementMemberName { get; }
    public bool ReplacementMemberInstance { get; }
    public bool ReplacementMemberIsMethodCall { get; }
    public bool ReplacementMemberIsConstructorCall { get; }
    public string ReplacementClass { get; }

    /// <summary>The index of the original argument that becomes the instance of the replacement call; -1 for none.</summary>
    public int ArgumentBecomingInstance { get; }

    public bool IncludeCommentedOriginalStatement { get; }
    public string ReplacementArgumentList { get; }

    public MemberReplacement(string originalMemberName, bool originalMemberInstance, bool originalMemberIsMethodCall, bool originalMemberIsConstructorCall, int originalArgumentCount,
        string replacementMemberName, bool replacementMemberInstance, bool replacementMemberIsMethodCall, bool replacementMemberIsConstructorCall, string replacementClass,
        int argumentBecomingInstance, bool includeCommentedOriginalStatement, string replacementArgumentList)
    {
        OriginalMemberName = originalMemberName;
        OriginalMemberInstance = originalMemberInstance;
        OriginalMemberIsMethodCall = originalMemberIsMethodCall;
        OriginalMemberIsConstructorCall = originalMemberIsConstructorCall;
        OriginalArgumentCount = originalArgumentCount;
        ReplacementMemberName = replacementMemberName;
        ReplacementMemberInstance = replacementMemberInstance;
        ReplacementMemberIsMethodCall = replacementMemberIsMethodCall;
        ReplacementMemberIsConstructorCall = replacementMemberIsConstructorCall;
        ReplacementClass = replacementClass;
        ArgumentBecomingInstance = argumentBecomingInstance;
        IncludeCommentedOriginalStatement = includeCommentedOriginalStatement;
        ReplacementArgumentList = replacementArgumentList;
    }

    public MemberReplacement Copy => new MemberReplacement(OriginalMemberName, OriginalMemberInstance, OriginalMemberIsMethodCall, OriginalMemberIsConstructorCall, OriginalArgumentCount,
        ReplacementMemberName, ReplacementMemberInstance, ReplacementMemberIsMethodCall, ReplacementMemberIsConstructorCall, ReplacementClass,
        ArgumentBecomingInstance, IncludeCommentedOriginalStatement, ReplacementArgumentList);
}
