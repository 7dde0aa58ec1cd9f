/// <summary>The generic parts (type argument lists) of type names.</summary>
internal static class GenericParser
{
    /// <summary>The type arguments of <c>&lt;string, List&lt;int&gt;&gt;</c>.</summary>
    public static IReadOnlyList<string> GetGenericArguments(string genericPart) => TypeNameParser.SplitTypeArguments(genericPart);

    public static int GetGenericArgumentCount(string genericPart) => TypeNameParser.CountTypeArguments(genericPart);
}
