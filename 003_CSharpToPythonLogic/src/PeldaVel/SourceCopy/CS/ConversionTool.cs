/// <summary>
/// The language pairs a conversion tool can convert between, as LanguageList turns them into
/// titles.
/// </summary>
public enum ConversionTool
{
    CSharpToPythonConverter,
    CSharpToJavaConverter,
    JavaToCSharpConverter,
    CSharpToCPlusConverter,
    JavaToCPlusConverter
}
