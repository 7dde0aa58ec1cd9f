/// <summary>
/// Bracket matching for the script conversion (see <see cref="BracketMatcher"/>).
/// </summary>
internal static class CSCharacter
{
    /// <summary>
    /// FindMatchingCloseBracket and IndexOfCloseBracket are the same BracketMatcher.FindClose call.
    /// </summary>
    internal static int FindMatchingCloseBracket(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int IndexOfCloseBracket(string text, int openIndex) => BracketMatcher.FindClose(text, openIndex);

    internal static int FindMatchingOpenBracket(string text, int closeIndex) => BracketMatcher.FindOpen(text, closeIndex);

    /// <summary>
    /// Uses BracketMatcher.FindOpenBeforeIndexGroups rather than the FindOpen that
    /// FindMatchingOpenBracket uses.
    /// </summary>
    internal static int FindMatchingOpenSquareBracket(string text, int closeIndex) => BracketMatcher.FindOpenBeforeIndexGroups(text, closeIndex);

    /// <summary>
    /// Angle brackets go through the type-argument matcher, as in Brackets.FindClosingAngle.
    /// </summary>
    internal static int FindMatchingCloseAngleBracket(string text, int openIndex) => BracketMatcher.FindTypeArgumentsClose(text, openIndex);

    internal static int FindEnclosingOpenBracket(string text, int index, BracketType kind) => BracketMatcher.EnclosingOpen(text, index, kind);

    /// <summary>
    /// This is the same IsInside test as Brackets.IsWithin, with the caller choosing the bracket
    /// kind.
    /// </summary>
    internal static bool IsInsideBrackets(string text, int index, BracketType kind) => BracketMatcher.IsInside(text, index, kind);

    /// <summary>
    /// Both GetScopeContent overloads return TrimmedContents, while GetBlockContent returns the
    /// Contents form.
    /// </summary>
    internal static string GetScopeContent(string text, int openIndex) => BracketMatcher.TrimmedContents(text, openIndex);

    internal static string GetScopeContent(string text, int openIndex, int closeIndex) => BracketMatcher.TrimmedContents(text, openIndex, closeIndex);

    internal static string GetBlockContent(string text, int openIndex) => BracketMatcher.Contents(text, openIndex);
}
