/// <summary>Splits member access expressions of call arguments.</summary>
internal static class MemberAccessHelper
{
    /// <summary>
    /// Splits "a.b.c" into the owner ("a.b"), the member ("c") and the last qualifier ("b"). False for an expression
    /// that is no member access, or that calls (unless <paramref name="allowInvocation"/>) or indexes (unless
    /// <paramref name="allowIndexing"/>) the member.
    /// </summary>
    public static bool TrySplitMemberAccess(string expression, out string ownerExpression, out string memberName, out string lastQualifier, bool allowInvocation, bool allowIndexing)
    {
        MemberAccessParser.MemberAccess access = MemberAccessParser.Parse(expression);
        ownerExpression = access.Owner;
        memberName = access.MemberName;
        lastQualifier = "";
        if (!access.IsWellFormed || !access.HasOwner || access.MemberName.Length == 0 ||
            (access.IsInvoked && !allowInvocation) || (access.IsIndexed && !allowIndexing))
        {
            return false;
        }
        int dot = MemberAccessParser.LastTopLevelDot(access.Owner);
        lastQualifier = dot < 0 ? access.Owner : access.Owner.Substring(dot + 1).Trim();
        return true;
    }
}
