/// <summary>Where the line being classified stands.</summary>
internal static class ParsingContext
{
    /// <summary>Whether the line is inside the body of a type (so a bare <c>Name(...)</c> header there is a constructor).</summary>
    public static bool IsInsideTypeBody => TypeContext.Instance.GetClassName().Length > 0;
}
