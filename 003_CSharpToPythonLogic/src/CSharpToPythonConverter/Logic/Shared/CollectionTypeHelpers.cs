namespace CSharpToPythonLogic;

/// <summary>The .NET list and dictionary types that become Python lists and dicts.</summary>
internal static class CollectionTypeHelpers
{
    public static bool IsListType(string typeName) => global::LibraryConversion.IsListType(typeName);

    public static bool IsDictionaryType(string typeName) => global::LibraryConversion.IsDictionaryType(typeName);
}
