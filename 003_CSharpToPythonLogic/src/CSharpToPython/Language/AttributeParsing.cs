/// <summary>Attribute sections in declarations and parameters.</summary>
internal static class AttributeParsing
{
    /// <summary>Removes the attribute sections (<c>[Out]</c>, <c>[A][B]</c>) that the text starts with.</summary>
    public static void RemoveAttributes(ref string text) => CSToPyLogic.RemoveAttributes(ref text, out _);
}
