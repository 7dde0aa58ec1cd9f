namespace CSharpToPythonLogic;

/// <summary>Finds the calls whose arguments a processed-cache handler converts ("Convert.ToInt32(value)").</summary>
internal static class TextConversionHelpers
{
    /// <summary>
    /// Whether a call of <paramref name="key"/> (or of a member of it, "Convert.ToInt32(") starts at <paramref name="index"/> of
    /// <paramref name="statement"/> and can have its arguments converted: it follows a '.' only with <paramref name="afterPeriod"/>,
    /// lies in <paramref name="block"/>, there are <paramref name="caches"/> to convert with, and, once the primary conversion was
    /// made (<paramref name="afterConversion"/>), it still has arguments to convert. A direct call of the key is taken unless
    /// <paramref name="requireMember"/>. <paramref name="calledName"/> is the member called (the key for a direct call) and
    /// the call spans <paramref name="callStart"/> to <paramref name="callEnd"/> (past its ')').
    /// </summary>
    public static bool Convert(string statement, string key, int index, out string calledName, out int callStart, out int callEnd, bool afterPeriod, TextBlock block, IReadOnlyList<ProcessedCache> caches, bool afterConversion, bool requireMember)
    {
        calledName = "";
        callStart = -1;
        callEnd = -1;

        // No caches, an index outside the statement or an empty key means there is no call to
        // convert.
        if (caches == null || caches.Count == 0 || index < 0 || index >= statement.Length || key.Length == 0)
            return false;

        // The key must match case-sensitively and must not lie in a literal.
        if (!LineScanner.OccursAt(statement, index, key, false, true) || LineScanner.IsInsideLiteral(statement, index))
            return false;

        int afterKey = index + key.Length;
        // Whole words only: key "Convert" is not found in "MyConvert" or "Converter".
        if ((index > 0 && global::IdentifierScanning.IsIdentifierChar(statement[index - 1])) || (afterKey < statement.Length && global::IdentifierScanning.IsIdentifierChar(statement[afterKey])))
            return false;

        // A member access such as "x.Convert(" is skipped unless afterPeriod is set.
        if (!afterPeriod && global::IdentifierScanning.FollowsDot(statement, index))
            return false;

        int openParen = StatementHelper.FindOpenParenthesis(statement, index, key, out string memberName);
        if (openParen == -1 || (requireMember && memberName.Length == 0))
            return false;

        int closeParen = ParenthesesHelper.FindClosingParenthesis(statement, openParen);
        if (closeParen == -1)
            return false;

        // The region checked runs from the key through the ')'.
        if (block != null && !block.Allows(statement, index, closeParen + 1))
            return false;

        // After the primary conversion, an empty call such as "Now()" has nothing left to convert.
        if (afterConversion && ParenthesesHelper.GetTextBetween(statement, openParen, closeParen).Trim().Length == 0)
            return false;

        calledName = memberName.Length > 0 ? memberName : key;
        callStart = index;
        callEnd = closeParen + 1;
        return true;
    }
}
