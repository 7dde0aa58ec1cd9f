namespace CSharpToPythonLogic;

/// <summary>
/// The keyword names GeneralConverter reaches as global::CSharpToPythonLogic.CSharpKeywords; elsewhere CSharpKeywords
/// is an alias of <see cref="AstConversionResources"/>.
/// </summary>
internal static class CSharpKeywords
{
    /// <summary>The call whose argument list a processed-cache handler converts ("Convert.ToInt32(...)").</summary>
    public const string ConvertKey = "Convert";

    /// <summary>The qualified form of <see cref="ConvertKey"/>, converted when the handler's identifier is met.</summary>
    public const string ExtraConvertKey = "System.Convert";

    public static string Default => AstConversionResources.Default;
}
