namespace CSharpToPythonLogic;

/// <summary>Copies of the collections that the converter's state objects hold, for their Copy and Clone members.</summary>
internal static class CollectionHelper
{
    /// <summary>A new set with the same items; null for null.</summary>
    public static System.Collections.Generic.HashSet<T> Copy<T>(System.Collections.Generic.HashSet<T> items)
        => items == null ? null : new System.Collections.Generic.HashSet<T>(items, items.Comparer);

    /// <summary>A new list with the same items; null for null.</summary>
    public static System.Collections.Generic.List<T> Copy<T>(System.Collections.Generic.IReadOnlyList<T> items)
        => items == null ? null : new System.Collections.Generic.List<T>(items);

    /// <summary>A new list with the items cloned by <paramref name="cloneItem"/> (the same items when it is null); null for null.</summary>
    public static System.Collections.Generic.List<T> Clone<T>(System.Collections.Generic.List<T> items, System.Func<T, T> cloneItem)
    {
        if (items == null)
        {
            return null;
        }
        var copy = new System.Collections.Generic.List<T>(items.Count);
        foreach (T item in items)
        {
            copy.Add(cloneItem == null ? item : cloneItem(item));
        }
        return copy;
    }
}
