using System.Collections.Generic;

/// <summary>
/// Which type derives from which, as the types pass reads the headers of the classes and interfaces of the code
/// being converted (base class and base interfaces alike).
/// </summary>
internal sealed class InheritanceGraph
{
    private sealed class BaseType
    {
        public string Name = "";
        public string SimpleName = "";
        public int Arity;
    }

    private readonly Dictionary<string, List<BaseType>> _baseTypes = new Dictionary<string, List<BaseType>>();

    public static InheritanceGraph Instance { get; } = new InheritanceGraph();

    private InheritanceGraph()
    {
    }

    /// <summary>Records that the type (named by its qualified name at the current position) derives from the base type.</summary>
    public void AddBaseType(string baseTypeName, string baseSimpleName, string derivedTypeName, int baseArity)
    {
        if (string.IsNullOrEmpty(baseTypeName) || string.IsNullOrEmpty(derivedTypeName))
            return;
        string key = DerivedKey(derivedTypeName);
        if (!_baseTypes.TryGetValue(key, out List<BaseType> bases))
        {
            bases = new List<BaseType>();
            _baseTypes.Add(key, bases);
        }
        foreach (BaseType existing in bases)
        {
            if (existing.Name == baseTypeName && existing.Arity == baseArity)
                return;
        }
        bases.Add(new BaseType { Name = baseTypeName, SimpleName = baseSimpleName ?? "", Arity = baseArity });
    }

    /// <summary>The first recorded base type of a type (its base class for a class), or null: its name and arity.</summary>
    public bool TryGetBaseType(string typeName, out string baseTypeName, out int baseArity)
    {
        baseTypeName = "";
        baseArity = 0;
        string plain = ExpressionHelpers.RemoveTypeArguments((typeName ?? "").Trim());
        if (!_baseTypes.TryGetValue(plain, out List<BaseType> bases) && !_baseTypes.TryGetValue(plain.Substring(plain.LastIndexOf('.') + 1), out bases))
            return false;
        if (bases.Count == 0)
            return false;
        baseTypeName = bases[0].Name;
        baseArity = bases[0].Arity;
        return true;
    }

    public void Clear()
    {
        _baseTypes.Clear();
    }

    private static string DerivedKey(string derivedTypeName)
    {
        string outer = TypeContext.Instance.QualifiedTypeName;
        if (outer.Length > 0 && !outer.EndsWith(derivedTypeName, System.StringComparison.Ordinal))
            return outer + "." + derivedTypeName;
        return outer.Length > 0 ? outer : derivedTypeName;
    }
}
