internal static partial class LibraryConversion
{
    /// <summary>The generic list and dictionary types (short and full names) whose creations take collection and index initializers.</summary>
    public static IReadOnlyList<string> Names { get; } = new List<string>()
    {
        "Dictionary", "System.Collections.Generic.Dictionary", "SortedDictionary", "System.Collections.Generic.SortedDictionary",
        "ConcurrentDictionary", "System.Collections.Concurrent.ConcurrentDictionary", "List", "System.Collections.Generic.List"
    };
}
