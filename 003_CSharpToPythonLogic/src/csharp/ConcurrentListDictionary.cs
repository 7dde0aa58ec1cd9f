/// <summary>A thread-safe map from a string key to a list of values, that also gives all its values at once.</summary>
internal sealed class ConcurrentListDictionary<T> : ListDictionary<T>
{
	/// <summary>All values of all keys.</summary>
	public IReadOnlyList<T> Items
	{
		get
		{
			var items = new List<T>();
			foreach (List<T> list in Lists)
			{
				items.AddRange(list);
			}
			return items;
		}
	}
}
