/// <summary>Identifiers in a snippet.</summary>
internal static class CSIdentifier
{
    /// <summary>
    /// Whether the name at <paramref name="index"/> is qualified: a member of something (after '.' or "::"), or, with
    /// <paramref name="qualifierCounts"/>, the qualifier of a following member ('.' after it).
    /// </summary>
    public static bool IsQualifiedName(string code, int index, string name, bool qualifierCounts)
    {
        if (IdentifierScanning.FollowsDot(code, index) || LineScanner.PreviousNonSpaceChar(code, index - 1) == ':' && index > 1 && LineScanner.EndsAt(code, index - 1, "::", true, true))
            return true;
        return qualifierCounts && LineScanner.NextNonSpaceChar(code, index + name.Length) == '.';
    }
}
