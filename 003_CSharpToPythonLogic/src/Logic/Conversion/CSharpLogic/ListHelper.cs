internal static class ListHelper
{
    /// <summary>A copy of the list (null for null), each item copied with copyItem when it is given.</summary>
    public static List<T>? Clone<T>(List<T>? source, Func<T, T>? copyItem) => CloneExtensions.Clone(source, copyItem);
}
