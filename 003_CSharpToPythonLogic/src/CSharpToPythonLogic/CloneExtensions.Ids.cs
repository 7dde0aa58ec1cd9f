namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="CloneExtensions"/> under the ids the converter passes use (_g852).</summary>
internal static partial class CloneExtensions
{
    public static Stack<T>? _g412<T>(this Stack<T>? source, Func<T, T>? copyItem) => Clone(source, copyItem);
    public static List<T>? _g412<T>(this List<T>? source, Func<T, T>? copyItem) => Clone(source, copyItem);
    public static IReadOnlyList<T>? _g412<T>(this IReadOnlyList<T>? source, Func<T, T>? copyItem) => Clone(source, copyItem);
    public static HashSet<T>? _g412<T>(this HashSet<T>? source, Func<T, T>? copyItem) => Clone(source, copyItem);
    public static Dictionary<TKey, TValue>? _g412<TKey, TValue>(this Dictionary<TKey, TValue>? source)
        where TKey : notnull where TValue : notnull => Clone(source);
}
