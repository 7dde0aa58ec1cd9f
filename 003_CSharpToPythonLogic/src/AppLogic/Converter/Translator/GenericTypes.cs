/// <summary>Splits type names and tells the generic collection types whose elements are reached through an index.</summary>
internal static class GenericTypes
{
    private static readonly HashSet<string> IndexedCollections = new HashSet<string>
    {
        "List", "IList", "IReadOnlyList", "Collection", "ReadOnlyCollection", "ObservableCollection", "ImmutableList", "ImmutableArray",
        "Dictionary", "IDictionary", "IReadOnlyDictionary", "SortedDictionary", "SortedList", "ConcurrentDictionary", "ImmutableDictionary",
        "ImmutableSortedDictionary", "ReadOnlyDictionary", "Span", "ReadOnlySpan", "Memory", "ReadOnlyMemory"
    };

    /// <summary>Splits "List&lt;int&gt;[]" into "List", "&lt;int&gt;" and "[]".</summary>
    public static void Split(string text, out string name, out string typeArguments, out string arraySuffix)
        => TypeNameParser.SplitTypeName(text, out name, out typeArguments, out arraySuffix);

    /// <summary>Whether the generic type (by its name, qualified or not) has an indexer that gives its last type argument.</summary>
    public static bool IsIndexedCollection(string typeName)
    {
        string name = GetShortName(typeName);
        return IndexedCollections.Contains(name) || LibraryConversion.IsListType(typeName) || LibraryConversion.IsDictionaryType(typeName);
    }

    /// <summary>The name without its namespace and type arguments: "List" for "System.Collections.Generic.List&lt;int&gt;".</summary>
    public static string GetShortName(string typeName) => TypeNameParser.GetNonGenericName(typeName);

    /// <summary>Whether the text from start to end is enclosed by a pair of matching parentheses right around it.</summary>
    public static bool IsParenthesized(string expression, int start, int end)
    {
        if (start < 1 || end >= expression.Length || expression[start - 1] != '(' || expression[end] != ')')
        {
            return false;
        }
        return BracketMatcher.FindClose(expression, start - 1) == end;
    }
}
