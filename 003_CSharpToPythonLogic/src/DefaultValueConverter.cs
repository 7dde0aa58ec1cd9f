/// <summary>The default value of a parameter, made a Python value of the parameter's type.</summary>
internal sealed class DefaultValueConverter
{
    private readonly string typeName;
    private readonly string fullTypeName;
    private readonly string typeArguments;

    /// <param name="typeName">The parameter's type name ("List").</param>
    /// <param name="fullTypeName">The parameter's whole type ("List&lt;int&gt;[]").</param>
    /// <param name="typeArguments">The type argument list of the type ("&lt;int&gt;").</param>
    public DefaultValueConverter(string typeName, string fullTypeName, string typeArguments)
    {
        this.typeName = typeName ?? "";
        this.fullTypeName = fullTypeName ?? "";
        this.typeArguments = typeArguments ?? "";
    }

    /// <summary>
    /// Converts the value: <c>default</c> and <c>default(T)</c> become the Python default of the type (None for a nullable
    /// or array type), and a value the type does not take as it is gets converted (see <see cref="TypeCast"/>). True if the
    /// value was changed.
    /// </summary>
    public bool Convert(ref string value, string callTypeArguments, bool isArgument, bool isExplicit)
    {
        string text = value.Trim();
        string defaultType = null;
        if (text == AstConversionResources.Default)
        {
            // A bare default takes the parameter's own type: the full type when given, otherwise
            // name plus arguments ("List" + "<int>").
            defaultType = fullTypeName.Length > 0 ? fullTypeName : typeName + typeArguments;
        }
        else if (StringExtensions.StartsWithOrdinal(text, AstConversionResources.Default + "(") && text.EndsWith(')')
            && BracketMatcher.FindClose(text, AstConversionResources.Default.Length) == text.Length - 1)
        {
            defaultType = BracketMatcher.TrimmedContents(text, AstConversionResources.Default.Length, text.Length - 1);
        }

        // The parameter's array suffix is what TypeCast gets; a default value never reaches it.
        Extract.SplitType(fullTypeName.Length > 0 ? fullTypeName : typeName + typeArguments, out _, out _, out string arraySuffix);

        if (defaultType != null)
        {
            Extract.SplitType(defaultType, out string name, out string arguments, out string suffix);
            // Any suffix (array rank or '?') gives None, whatever the element type.
            value = suffix.Length > 0 ? "None" : PythonTypeLookup.DefaultValueFor(name, arguments, false);
            return true;
        }

        return new TypeCast(typeName, typeArguments, arraySuffix).ApplyTo(ref value, callTypeArguments, isArgument, isExplicit);
    }
}
