using System.Collections.Concurrent;

/// <summary>The base types and interfaces of the .NET types read by type providers, by full name, for subtype tests.</summary>
internal static class Conversions
{
	private static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, byte>> _basesByType =
		new ConcurrentDictionary<string, ConcurrentDictionary<string, byte>>(StringComparer.Ordinal);

	/// <summary>Records that a type derives from a class or implements an interface.</summary>
	public static void AddBaseType(string typeName, string baseTypeName)
	{
		_basesByType.GetOrAdd(typeName, _ => new ConcurrentDictionary<string, byte>(StringComparer.Ordinal)).TryAdd(baseTypeName, 0);
	}

	/// <summary>Whether a type derives, directly or not, from a class or interface (a type is not its own subtype).</summary>
	public static bool IsSubtypeOf(string typeName, string baseTypeName)
	{
		var visited = new HashSet<string>(StringComparer.Ordinal) { typeName };
		var pending = new Queue<string>();
		pending.Enqueue(typeName);
		while (pending.Count > 0)
		{
			if (!_basesByType.TryGetValue(pending.Dequeue(), out ConcurrentDictionary<string, byte> bases))
			{
				continue;
			}
			foreach (string baseName in bases.Keys)
			{
				if (baseName == baseTypeName)
				{
					return true;
				}
				if (visited.Add(baseName))
				{
					pending.Enqueue(baseName);
				}
			}
		}
		return false;
	}
}
