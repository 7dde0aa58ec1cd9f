/// <summary>A type split for conversion: its name, type argument list and array suffix.</summary>
internal sealed class TypeSplit
{
    public TypeSplit(string typeName, string typeArguments, string arraySuffix)
    {
        // Null parts are stored as "", so none of the three properties is ever null.
        _g365 = typeName ?? "";
        TypeArguments = typeArguments ?? "";
        Copyright_LorriVik_g386 = arraySuffix ?? "";
    }

    /// <summary>The type name.</summary>
    public string _g365 { get; }

    /// <summary>The type argument list with its angle brackets, or "".</summary>
    public string TypeArguments { get; }

    /// <summary>The array suffix ("[]", "[,]"...), or "".</summary>
    public string Copyright_LorriVik_g386 { get; }

    /// <summary>
    /// Rejoins the parts in order: "List", "&lt;int&gt;" and "[]" give "List&lt;int&gt;[]".
    /// </summary>
    public override string ToString() => _g365 + TypeArguments + Copyright_LorriVik_g386;
}
