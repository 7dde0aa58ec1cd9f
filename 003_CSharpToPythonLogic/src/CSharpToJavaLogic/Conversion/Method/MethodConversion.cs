/// <summary>
/// Prefixes collection member names in a code string with a marker, chosen by the declared type
/// name. ConvertCollectionMethods picks a handler. Each handler runs the common list first, then
/// its own list, and passes every name to StringReplacer.ReplaceWholeWord to rewrite it as
/// ConversionMarkers.CollectionMemberPrefix plus a dot plus the name. The concurrent dictionary
/// handler goes through the dictionary handler, so three lists apply in turn. Names in
/// ConversionContext.UserDefinedMembers are skipped, so that set must be filled before these calls.
/// </summary>
internal static class MethodConversion
{
	/// <summary>
	/// Applied for every dictionary-like type, including ConcurrentDictionary, which reaches this
	/// list through ConvertDictionaryMethods.
	/// </summary>
	private static readonly System.Collections.Generic.IReadOnlyList<string> DictionaryMethods = new System.Collections.Generic.List<string>() {"Add", "TryAdd", "ContainsKey", "ContainsValue", "GetEnumerator", "Values", "Keys", "TryGetValue"};
	/// <summary>
	/// Applied only for ConcurrentDictionary, after the common and dictionary lists; TryAdd also
	/// appears in DictionaryMethods.
	/// </summary>
	private static readonly System.Collections.Generic.IReadOnlyList<string> ConcurrentDictionaryMethods = new System.Collections.Generic.List<string>() {"IsEmpty", "GetOrAdd", "AddOrUpdate", "TryAdd", "TryRemove", "TryUpdate"};
	private static readonly System.Collections.Generic.IReadOnlyList<string> ListMethods = new System.Collections.Generic.List<string>() {"TrimExcess", "Capacity", "AddRange", "Reverse", "Sort", "RemoveAt", "Insert", "IndexOf", "RemoveRange"};
	/// <summary>
	/// Entries may hold a dotted member path, such as First.Value, which is passed to the replacer
	/// as one search string.
	/// </summary>
	private static readonly System.Collections.Generic.IReadOnlyList<string> LinkedListAndQueueMethods = new System.Collections.Generic.List<string>() {"AddFirst", "AddLast", "First.Value", "Last.Value", "RemoveFirst", "RemoveLast", "Peek", "Enqueue", "Dequeue"};
	private static readonly System.Collections.Generic.IReadOnlyList<string> SortedSetMethods = new System.Collections.Generic.List<string>() {"Min", "Max", "Reverse"};
	private static readonly System.Collections.Generic.IReadOnlyList<string> StackMethods = new System.Collections.Generic.List<string>() {"Peek", "Pop", "Push"};
	/// <summary>
	/// Applied first by every handler, before its type-specific list.
	/// </summary>
	private static readonly System.Collections.Generic.IReadOnlyList<string> CommonCollectionMethods = new System.Collections.Generic.List<string>() {"ToArray", "Count", "Add", "Clear", "Contains", "Remove"};
	
	/// <summary>
	/// The code string is replaced through ref. Only the exact strings in the cases match, with or
	/// without namespace. For example, "Stack" runs the common list, then Peek, Pop and Push. Any
	/// other name, including one with generic arguments such as "List&lt;int&gt;", falls through
	/// and leaves code unchanged.
	/// </summary>
	public static void ConvertCollectionMethods(ref string code, string typeName)
	{
		switch (typeName)
		{
			case "System.Collections.Generic.LinkedList":
			case "LinkedList":
			case "System.Collections.Generic.Queue":
			case "System.Collections.Queue":
			case "Queue":
				ConvertLinkedListAndQueueMethods(ref code);
				break;
			case "System.Collections.Generic.SortedSet":
			case "SortedSet":
				ConvertSortedSetMethods(ref code);
				break;
			case "ArrayList":
			case "System.Collections.ArrayList":
			case "System.Collections.Generic.List":
			case "List":
				ConvertListMethods(ref code);
				break;
			case "System.Collections.Generic.Dictionary":
			case "Dictionary":
			case "Hashtable":
			case "System.Collections.Hashtable":
			case "System.Collections.Generic.SortedDictionary":
			case "SortedDictionary":
			case "System.Collections.Generic.IDictionary":
			case "System.Collections.IDictionary":
			case "IDictionary":
				ConvertDictionaryMethods(ref code);
				break;
			case "System.Collections.Concurrent.ConcurrentDictionary":
			case "ConcurrentDictionary":
				ConvertConcurrentDictionaryMethods(ref code);
				break;
			case "System.Collections.Generic.HashSet":
			case "HashSet":
				ConvertHashSetMethods(ref code);
				break;
			case "System.Collections.Generic.Stack":
			case "System.Collections.Stack":
			case "Stack":
				ConvertStackMethods(ref code);
				break;
		}
	}
	
	/// <summary>
	/// Covers the Dictionary, Hashtable, SortedDictionary and IDictionary names: common names
	/// first, then dictionary names.
	/// </summary>
	private static void ConvertDictionaryMethods(ref string code)
	{
		ConvertCommonCollectionMethods(ref code);
		foreach (string e in DictionaryMethods)
		{
			// Skipped names keep their plain spelling, so a member with the same name that the
			// converted program defines is not marked.
			if (!ConversionContext.UserDefinedMembers.Contains(e))
				code = StringReplacer.ReplaceWholeWord(code, e, ConversionMarkers.CollectionMemberPrefix + "." + e, true, true);
		}
	}
	
	private static void ConvertConcurrentDictionaryMethods(ref string code)
	{
		ConvertDictionaryMethods(ref code);
		foreach (string e in ConcurrentDictionaryMethods)
		{
			if (!ConversionContext.UserDefinedMembers.Contains(e))
				code = StringReplacer.ReplaceWholeWord(code, e, ConversionMarkers.CollectionMemberPrefix + "." + e, true, true);
		}
	}
	
	/// <summary>
	/// HashSet adds no names beyond the common list.
	/// </summary>
	private static void ConvertHashSetMethods(ref string code)
	{
		ConvertCommonCollectionMethods(ref code);
	}
	
	/// <summary>
	/// Also used for ArrayList.
	/// </summary>
	private static void ConvertListMethods(ref string code)
	{
		ConvertCommonCollectionMethods(ref code);
		foreach (string e in ListMethods)
		{
			if (!ConversionContext.UserDefinedMembers.Contains(e))
				code = StringReplacer.ReplaceWholeWord(code, e, ConversionMarkers.CollectionMemberPrefix + "." + e, true, true);
		}
	}
	
	/// <summary>
	/// Shared by LinkedList and both Queue names, so Queue code also has LinkedList names such as
	/// AddFirst marked.
	/// </summary>
	private static void ConvertLinkedListAndQueueMethods(ref string code)
	{
		ConvertCommonCollectionMethods(ref code);
		foreach (string e in LinkedListAndQueueMethods)
		{
			if (!ConversionContext.UserDefinedMembers.Contains(e))
				code = StringReplacer.ReplaceWholeWord(code, e, ConversionMarkers.CollectionMemberPrefix + "." + e, true, true);
		}
	}
	
	private static void ConvertSortedSetMethods(ref string code)
	{
		ConvertCommonCollectionMethods(ref code);
		foreach (string e in SortedSetMethods)
		{
			if (!ConversionContext.UserDefinedMembers.Contains(e))
				code = StringReplacer.ReplaceWholeWord(code, e, ConversionMarkers.CollectionMemberPrefix + "." + e, true, true);
		}
	}
	
	private static void ConvertStackMethods(ref string code)
	{
		ConvertCommonCollectionMethods(ref code);
		foreach (string e in StackMethods)
		{
			if (!ConversionContext.UserDefinedMembers.Contains(e))
				code = StringReplacer.ReplaceWholeWord(code, e, ConversionMarkers.CollectionMemberPrefix + "." + e, true, true);
		}
	}
	
	/// <summary>
	/// Runs exactly once per matched ConvertCollectionMethods call, always before any type-specific
	/// list.
	/// </summary>
	private static void ConvertCommonCollectionMethods(ref string code)
	{
		foreach (string e in CommonCollectionMethods)
		{
			if (!ConversionContext.UserDefinedMembers.Contains(e))
				code = StringReplacer.ReplaceWholeWord(code, e, ConversionMarkers.CollectionMemberPrefix + "." + e, true, true);
		}
	}
}
