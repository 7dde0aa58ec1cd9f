/// <summary>A bound (constraint) on a generic parameter: where the parameter's type comes from, and the qualifier it is bound through ("" when none).</summary>
internal sealed class GenericParameterBoundInfo
{
    public GenericParameterBoundInfo(TypeArgResult typeArgInfo, string qualifier)
    {
        TypeArgInfo = typeArgInfo;
        Qualifier = qualifier ?? "";
    }

    public TypeArgResult TypeArgInfo { get; }
    public string Qualifier { get; }
}
