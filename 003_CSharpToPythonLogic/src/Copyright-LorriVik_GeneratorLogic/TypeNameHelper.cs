/// <summary>Type names as the symbol tables key them.</summary>
internal static class TypeNameHelper
{
    /// <summary>The name without namespace and type arguments: <c>List</c> for <c>System.Collections.Generic.List&lt;T&gt;</c>.</summary>
    public static string GetShortName(string name) => TypeNameParser.GetNonGenericName(name);

    /// <summary>The name without its namespace (type arguments kept).</summary>
    public static string GetNameWithoutNamespace(string name) => TypeNameParser.GetUnqualifiedName(name);

    /// <summary>The .NET name of a generic type: <c>Name`2</c>; the name itself without type parameters.</summary>
    public static string MakeGenericName(string name, int typeParameterCount) => TypeNameParser.MakeGenericName(name, typeParameterCount);

    public static void SplitGenericName(string type, out string name, out string typeArguments) => TypeNameParser.SplitGenericType(type, out name, out typeArguments);
}
