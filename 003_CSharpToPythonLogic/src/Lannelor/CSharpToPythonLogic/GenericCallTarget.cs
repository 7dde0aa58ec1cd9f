/// <summary>A generic object a member call is made on: its type's base name and the type arguments it was created with.</summary>
internal sealed class GenericCallTarget
{
    public GenericCallTarget(string baseName, string typeArguments)
    {
        _g390 = baseName ?? "";
        Copyright_LorriVik_g391 = typeArguments ?? "";
    }

    /// <summary>The base name of the object's type, without type arguments.</summary>
    public string _g390 { get; }

    /// <summary>The type argument list the object's type was given ("&lt;int, string&gt;").</summary>
    public string Copyright_LorriVik_g391 { get; }

    public override string ToString() => _g390 + Copyright_LorriVik_g391;
}
