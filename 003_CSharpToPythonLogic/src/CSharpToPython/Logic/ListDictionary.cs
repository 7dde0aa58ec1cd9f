using System.Collections.Concurrent;

/// <summary>
/// A thread-safe map from a string key to a list of values. A list returned by TryGetValue is never changed
/// afterwards (adding copies it), so it can be read while other threads add.
/// </summary>
internal class ListDictionary<T>
{
    private readonly ConcurrentDictionary<string, List<T>> _lists = new ConcurrentDictionary<string, List<T>>();
    private readonly object _addLock = new object();

    public bool IsEmpty => _lists.IsEmpty;

    public void AddValue(string key, T value)
    {
        lock (_addLock)
        {
            List<T> list;
            if (_lists.TryGetValue(key, out List<T> existing))
            {
                list = new List<T>(existing.Count + 1);
                list.AddRange(existing);
            }
            else
            {
                list = new List<T>(1);
            }
            list.Add(value);
            _lists[key] = list;
        }
    }

    public bool TryGetValue(string key, out List<T> values)
    {
        return _lists.TryGetValue(key, out values);
    }

    protected IEnumerable<List<T>> Lists => _lists.Values;
}
