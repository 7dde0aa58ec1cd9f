/*
 * Exposes an array of items as a ReadOnlyCollection, so callers cannot add or remove items.
 */
using System.Collections.ObjectModel;
namespace CSharpToPython;
internal sealed class ReadOnlyItemList<T> : ReadOnlyCollection<T> {
    public ReadOnlyItemList(T[] items) : base(items) {
    }
}
