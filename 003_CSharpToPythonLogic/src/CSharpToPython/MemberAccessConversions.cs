/// <summary>The static members called through <see cref="MemberAccess"/>.</summary>
internal static class MemberAccessConversions
{
    extension(MemberAccess)
    {
        /// <summary>
        /// Converts the count member access whose member name starts at the given index ("items.Count",
        /// "items.size()") into the Python length of its object: "len(items)".
        /// </summary>
        public static string ToLength(string expression, int memberIndex)
        {
            int dotIndex = memberIndex - 1;
            if (dotIndex < 1 || dotIndex >= expression.Length || expression[dotIndex] != '.')
                return "len(" + expression.Trim() + ")";
            string owner = LogicalOperands.TraverseLeft(expression, dotIndex, Precedence.None).Trim();
            return "len(" + owner + ")";
        }
    }
}
