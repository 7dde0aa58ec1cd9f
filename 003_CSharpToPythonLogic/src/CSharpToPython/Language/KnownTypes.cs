/// <summary>The interfaces and intrinsic types that declarations are checked against.</summary>
internal sealed class KnownTypes
{
    public static KnownTypes Instance { get; } = new KnownTypes();

    private static readonly HashSet<string> IntrinsicTypes = new HashSet<string>
    {
        "bool", "byte", "sbyte", "char", "decimal", "double", "float", "int", "uint", "nint", "nuint", "long", "ulong",
        "short", "ushort", "object", "string", "void", "dynamic"
    };

    /// <summary>The interfaces of the .NET libraries that converted code commonly implements, by name and arity.</summary>
    private static readonly Dictionary<string, int[]> ImportedInterfaces = new Dictionary<string, int[]>
    {
        ["IEnumerable"] = new[] { 0, 1 }, ["IEnumerator"] = new[] { 0, 1 }, ["ICollection"] = new[] { 0, 1 }, ["IList"] = new[] { 0, 1 },
        ["IDictionary"] = new[] { 0, 2 }, ["IReadOnlyCollection"] = new[] { 1 }, ["IReadOnlyList"] = new[] { 1 },
        ["IReadOnlyDictionary"] = new[] { 2 }, ["ISet"] = new[] { 1 }, ["IReadOnlySet"] = new[] { 1 }, ["IComparer"] = new[] { 0, 1 },
        ["IEqualityComparer"] = new[] { 0, 1 }, ["IComparable"] = new[] { 0, 1 }, ["IEquatable"] = new[] { 1 }, ["IDisposable"] = new[] { 0 },
        ["IAsyncDisposable"] = new[] { 0 }, ["IAsyncEnumerable"] = new[] { 1 }, ["IAsyncEnumerator"] = new[] { 1 }, ["ICloneable"] = new[] { 0 },
        ["IFormattable"] = new[] { 0 }, ["IConvertible"] = new[] { 0 }, ["IObservable"] = new[] { 1 }, ["IObserver"] = new[] { 1 },
        ["IQueryable"] = new[] { 0, 1 }, ["IOrderedEnumerable"] = new[] { 1 }, ["IGrouping"] = new[] { 2 }, ["ILookup"] = new[] { 2 },
        ["INotifyPropertyChanged"] = new[] { 0 }, ["INotifyCollectionChanged"] = new[] { 0 }, ["IServiceProvider"] = new[] { 0 },
        ["ISerializable"] = new[] { 0 }, ["IStructuralEquatable"] = new[] { 0 }, ["IStructuralComparable"] = new[] { 0 }
    };

    private KnownTypes()
    {
    }

    /// <summary>True for a C# type keyword ("int", "string", "object", "void"...).</summary>
    public static bool IsIntrinsicType(string typeText)
        => IntrinsicTypes.Contains(typeText.Trim());

    /// <summary>True when the name is an interface declared in the code being converted or a known .NET interface.</summary>
    public bool IsInterface(string typeName, int typeArgumentCount)
        => TypeInfo.FindDeclaredType(typeName)?.Kind == TypeCategory.InterfaceType || IsImportedInterface(typeName, typeArgumentCount);

    /// <summary>True when the name (with or without its namespace) is a known .NET library interface of that arity.</summary>
    public bool IsImportedInterface(string typeName, int typeArgumentCount)
    {
        string name = ExpressionHelpers.RemoveTypeArguments(typeName);
        name = name.Substring(name.LastIndexOf('.') + 1);
        return ImportedInterfaces.TryGetValue(name, out int[] arities) && Array.IndexOf(arities, typeArgumentCount) > -1;
    }
}
