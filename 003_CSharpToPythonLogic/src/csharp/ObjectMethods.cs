/*
 * Gathers once the names of System.Object's public and non-public, instance and static methods
 * into a set that matches names exactly and ordinally.
 */
using System.Reflection;

/// <summary>The methods every type has from System.Object.</summary>
internal static class ObjectMethods
{
	public static HashSet<string> Names { get; } = GetNames();

	private static HashSet<string> GetNames()
	{
		var names = new HashSet<string>(StringComparer.Ordinal);
		foreach (MethodInfo method in typeof(object).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
		{
			// Overloads share a name, so the set keeps each name once.
			names.Add(method.Name);
		}
		return names;
	}
}
