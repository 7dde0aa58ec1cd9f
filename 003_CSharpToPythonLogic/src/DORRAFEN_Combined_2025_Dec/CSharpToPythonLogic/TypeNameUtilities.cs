/// <summary>Type names as the token tables look them up.</summary>
internal static class TypeNameUtilities
{
    /// <summary>The name of the type without its namespace or containing types: <c>Dictionary</c> for <c>System.Collections.Generic.Dictionary</c>.</summary>
    public static string GetNameOfType(string typeText) => TypeNameParser.GetUnqualifiedName(typeText);
}
