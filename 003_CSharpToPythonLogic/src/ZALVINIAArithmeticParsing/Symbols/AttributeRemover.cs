/// <summary>The symbol tables' name for the removal of attribute blocks (see <see cref="AttributeParsing"/>).</summary>
internal static class AttributeRemover
{
    /// <summary>Removes the attribute blocks ("[In, Out]") that the text starts with.</summary>
    public static void RemoveAttributes(ref string text) => AttributeParsing.RemoveAttributes(ref text);
}
