/// <summary>The base of the entries that the conversion records about named groups of code elements.</summary>
internal abstract class ConversionEntry
{
}
