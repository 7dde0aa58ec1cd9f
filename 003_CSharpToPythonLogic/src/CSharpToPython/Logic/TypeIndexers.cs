/// <summary>The indexers of one referenced type (by full name and number of generic parameters).</summary>
internal sealed class TypeIndexers
{
    /// <summary>
    /// Replaced by a new list on each add instead of being changed, so a list already returned by
    /// Indexers never changes afterwards.
    /// </summary>
    private List<IndexerInfo> _indexers = new List<IndexerInfo>();
    private readonly object _lock = new object();

    public string FullName { get; }
    public int GenericParameterCount { get; }

    public TypeIndexers(string fullName, int genericParameterCount)
    {
        FullName = fullName;
        GenericParameterCount = genericParameterCount;
    }

    public IReadOnlyList<IndexerInfo> Indexers => _indexers;

    public void AddIndexer(IndexerInfo indexer)
    {
        // Makes writers take turns, so two concurrent adds cannot each copy the old list and lose
        // one of the indexers.
        lock (_lock)
        {
            var indexers = new List<IndexerInfo>(_indexers) { indexer };
            _indexers = indexers;
        }
    }
}
