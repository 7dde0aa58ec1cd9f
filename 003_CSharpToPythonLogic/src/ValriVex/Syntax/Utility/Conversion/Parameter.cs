/// <summary>
/// A parameter of a method, constructor, indexer or delegate: its name, its type (name, type arguments, array
/// suffix), its default value and its ref/out/params modifier.
/// </summary>
internal sealed class Parameter
{
    private readonly string _declaredTypeName;

    public Parameter(string name, string typeName, string arraySuffix, string typeArguments, string defaultValue, bool isRef, bool isOut, TypeReference typeReference, bool isParamArray)
    {
        _name = name ?? "";
        TypeName = typeName ?? "";
        // The declared name is kept before any conversion changes TypeName; Reset and DeclaredType
        // read it.
        _declaredTypeName = TypeName;
        ArraySuffix = arraySuffix ?? "";
        TypeArguments = typeArguments ?? "";
        DefaultValue = defaultValue ?? "";
        IsRef = isRef;
        IsOut = isOut;
        // Without a given reference, one is built from the declared name and type arguments.
        TypeReference = typeReference ?? new TypeReference(TypeName, TypeArguments);
        IsParamArray = isParamArray;
    }

    public string _name { get; }
    public string Name => _name;

    /// <summary>The type name; the conversion may resolve it to a full name, which <see cref="Reset"/> undoes.</summary>
    public string TypeName { get; set; }

    public string ArraySuffix { get; }

    /// <summary>The type argument list with its angle brackets, or "".</summary>
    public string TypeArguments { get; }

    public string DefaultValue { get; }
    public bool IsRef { get; }
    public bool IsOut { get; }
    public bool IsParamArray { get; }
    public TypeReference TypeReference { get; }

    /// <summary>The data types of the same parameter in other parsed copies of the declaration.</summary>
    public HashSet<DataType> AlternateDataTypes { get; private set; } = new HashSet<DataType>();

    public string GenericPart => TypeArguments;
    public string GenericArguments => TypeArguments;
    public string TypeSuffix => ArraySuffix;

    /// <summary>The type name (Type) and type argument list (Qualifier) in the form the argument converters take them.</summary>
    public string Type => TypeName;
    public string Qualifier => TypeArguments;

    /// <summary>The parameter's type as declared: name, type arguments and array suffix.</summary>
    public string DeclaredType => _declaredTypeName + TypeArguments + ArraySuffix;

    /// <summary>
    /// Only one modifier is shown: ref wins over out, and out over params.
    /// </summary>
    public string Modifier => IsRef ? "ref" : IsOut ? "out" : IsParamArray ? "params" : "";

    /// <summary>The number of dimensions of the parameter's array type (0 when it is not an array).</summary>
    public int ArrayRank
    {
        get
        {
            // The rank counts the commas in the first bracket pair only: "[]" gives 1, "[,]" 2,
            // and "[][,]" 1.
            int open = ArraySuffix.IndexOf('[');
            if (open < 0)
                return 0;
            int rank = 1;
            for (int i = open + 1; i < ArraySuffix.Length && ArraySuffix[i] != ']'; i++)
            {
                if (ArraySuffix[i] == ',')
                    rank++;
            }
            return rank;
        }
    }

    /// <summary>The names in the parameter's type argument list ("&lt;K, List&lt;V&gt;&gt;" gives K and List&lt;V&gt;).</summary>
    public IReadOnlyList<string> GenericParameters
        => TypeArguments.Length > 2 ? LineScanner.SplitOutsideLiterals(TypeArguments.Substring(1, TypeArguments.Length - 2), ',', true) : Array.Empty<string>();

    /// <summary>
    /// The nullable flag comes from an array suffix ending in '?'.
    /// </summary>
    public TypeInfo TypeInfo => new TypeInfo(TypeName, TypeArguments, ArraySuffix, new global::TypeName(TypeName, TypeArguments), ArraySuffix.EndsWith('?'));

    /// <summary>The conversion an argument needs to fit the parameter's type.</summary>
    public TypeCast ArgumentCast => new TypeCast(TypeName, TypeArguments, ArraySuffix);

    public TypeCast Conversion => ArgumentCast;

    public Parameter Clone
    {
        get
        {
            // MemberwiseClone shares reference members. AlternateDataTypes gets its own set, so
            // adding to the copy's set leaves the original's unchanged.
            var copy = (Parameter)MemberwiseClone();
            copy.AlternateDataTypes = new HashSet<DataType>(AlternateDataTypes);
            return copy;
        }
    }

    /// <summary>Gives the parameter back its declared type name.</summary>
    public void Reset()
    {
        TypeName = _declaredTypeName;
    }

    /// <summary>
    /// Same as Reset.
    /// </summary>
    public void _g2479() => Reset();

    /// <summary>
    /// This always uses the declared type, not a resolved TypeName: "ref int[] x".
    /// </summary>
    public override string ToString() => (Modifier.Length > 0 ? Modifier + " " : "") + DeclaredType + " " + _name;
}
