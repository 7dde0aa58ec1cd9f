/// <summary>
/// Members of arrays, strings and collections accessed on an expression whose type is known (see
/// <see cref="LibraryConversion"/>): <c>a.Length</c> becomes <c>len(a)</c>, <c>list.Add(x)</c> becomes <c>list.append(x)</c>,
/// <c>dict.ContainsKey(k)</c> becomes <c>k in dict.keys()</c>... The accessed expression spans
/// <c>start</c> to <c>end</c> and stays tracked when the conversion moves it.
/// </summary>
internal static class CollectionConverter
{
    public static bool IsList(string typeName) => LibraryConversion.IsListType(typeName);

    public static bool IsDictionary(string typeName) => LibraryConversion.IsDictionaryType(typeName);

    public static void ConvertArrayAccess(ref string expression, string accessText, ref int start, ref int end) => LibraryConversion.ConvertArrayMember(ref expression, accessText, ref start, ref end);

    public static void ConvertStringAccess(ref string expression, string accessText, ref int start, ref int end) => LibraryConversion.ConvertStringMember(ref expression, accessText, ref start, ref end);

    public static void ConvertListAccess(ref string expression, string accessText, ref int start, ref int end) => LibraryConversion.ConvertListMember(ref expression, accessText, ref start, ref end);

    /// <summary>A sequence (IEnumerable) has only the LINQ members; <c>Count()</c> becomes <c>len(...)</c>.</summary>
    public static void ConvertEnumerableAccess(ref string expression, string accessText, ref int start, ref int end) => LibraryConversion.ConvertCountCall(ref expression, accessText, ref start, ref end);

    /// <summary>A ConcurrentDictionary also has <c>IsEmpty</c>; a Hashtable tests its keys with <c>Contains</c>.</summary>
    public static void ConvertDictionaryAccess(ref string expression, string accessText, ref int start, ref int end, bool isConcurrentDictionary, bool isHashtable)
        => LibraryConversion.ConvertDictionaryMember(ref expression, accessText, ref start, ref end, isConcurrentDictionary, isHashtable);

    public static void ConvertCollectionAccess(ref string expression, string accessText, ref int start, ref int end) => LibraryConversion.ConvertCollectionMember(ref expression, accessText, ref start, ref end);
}
