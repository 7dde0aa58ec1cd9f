/// <summary>
/// How the values of an initializer (the elements of <c>new int[] { 1, 2 }</c>, the values of a dictionary initializer)
/// are made Python values of the declared element type: the conversion a parameter default value gets
/// (see <see cref="DefaultValueConverter"/>).
/// </summary>
internal sealed class CSStringConversionScheme
{
    private readonly DefaultValueConverter converter;

    /// <param name="typeString">The element type, whole ("List&lt;int&gt;[]") or its name ("List").</param>
    /// <param name="fullTypeName">The whole element type; "" to take it from <paramref name="typeString"/>.</param>
    /// <param name="typeArguments">The type argument list of the element type ("&lt;int&gt;"); "" to take it from <paramref name="typeString"/>.</param>
    public CSStringConversionScheme(string typeString, string fullTypeName, string typeArguments)
    {
        string fullType = (fullTypeName ?? "").Length > 0 ? fullTypeName : (typeString ?? "") + (typeArguments ?? "");
        Extract.SplitType(fullType, out string name, out string arguments, out _);
        converter = new DefaultValueConverter(name, fullType, arguments);
    }

    /// <summary>
    /// Makes the value a Python value of the element type: <c>default</c> becomes the type's default, and a value the
    /// type does not take as it is (a char code for a char element, an int for a float...) is converted. True if it changed.
    /// </summary>
    public bool SwapDefaultStringForCustom(ref string value, string callTypeArguments, bool isArgument, bool isExplicit)
        => converter.Convert(ref value, callTypeArguments, isArgument, isExplicit);
}
