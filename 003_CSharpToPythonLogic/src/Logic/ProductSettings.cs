/// <summary>The product facts the issue descriptions name (from <see cref="ProductFileType"/>).</summary>
internal static class ProductSettings
{
    /// <summary>The name of the language the product writes, as issue texts put it ("Python has no equivalent to ...").</summary>
    public static string ProductName => ProductFileType.Target;

    /// <summary>True for the VB to C# product.</summary>
    public static bool IsVBSharpConversion => ProductFileType.IsInstantCSharp;

    /// <summary>True for the Java to C# product.</summary>
    public static bool IsJSharpConversion => ProductFileType.IsJavaToCSharp;
}
