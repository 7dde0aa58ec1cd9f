global using _g73 = ProductFileType;

/// <summary>The members of <see cref="ProductFileType"/> under the ids the converter passes use (_g73).</summary>
public static partial class ProductFileType
{
}
