internal static class CollectionUtilities
{
    /// <summary>A copy of the list (null for null), each item copied with copyItem when it is given.</summary>
    public static IReadOnlyList<T>? CopyList<T>(IReadOnlyList<T>? source, Func<T, T>? copyItem) => CloneExtensions.Clone(source, copyItem);
}
