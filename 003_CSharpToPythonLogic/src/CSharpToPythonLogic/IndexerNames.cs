/// <summary>The names by which converted code calls an indexer.</summary>
internal static class IndexerNames
{
    /// <summary>The name of an indexer's get accessor: "__getitem__" for "this", "get_Item" for a named indexer "Item".</summary>
    public static string GetAccessorName(string indexerName)
        => indexerName == "this" ? "__getitem__" : "get_" + indexerName;
}
