/// <summary>
/// What the converter keeps with a type (<see cref="ExpressionTypeInfo.Options"/>, TypeOptions): for the type of a member that is a type
/// parameter of the type declaring the member, its index among that type's type parameters, so that in a derived type
/// the type argument the derived type gives its base can take its place.
/// </summary>
internal sealed class TypeOptions
{
    public TypeOptions()
    {
    }

    /// <summary>The options of the type (its name and type argument list) as the type being converted declares it.</summary>
    public TypeOptions(string typeName, string typeArguments)
    {
        // The index comes from FindTypeParameter. The parameterless constructor keeps the default
        // of -1.
        TypeContext.Instance.FindTypeParameter(typeName, typeArguments, out int index, out _);
        TypeArgumentIndex = index;
    }

    /// <summary>The index of the type among the type parameters of the declaring type; -1 when it is none of them.</summary>
    public int TypeArgumentIndex { get; } = -1;

    /// <summary>
    /// Returns a new instance on every read, always with index -1.
    /// </summary>
    public static TypeOptions None => new TypeOptions();

    public int _g692 => TypeArgumentIndex;
}
