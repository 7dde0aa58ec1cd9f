/// <summary>The converted forms of a member header: its overload (as one or as several lines) and its attribute line.</summary>
internal sealed class ReturnTypeInfo
{
    public ReturnTypeInfo(string convertedOverload, string singleLineConvertedOverload, string convertedAttribute)
    {
        ConvertedOverload = convertedOverload ?? "";
        SingleLineConvertedOverload = singleLineConvertedOverload ?? "";
        ConvertedAttribute = convertedAttribute ?? "";
    }

    public string ConvertedOverload { get; }
    public string SingleLineConvertedOverload { get; }
    public string ConvertedAttribute { get; }
}
