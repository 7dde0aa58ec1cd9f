internal static class CopyrightInfo
{
    /// <summary>
    /// The years of the copyright notice: from the product's first release to the year of this version, e.g. "2019-2026".
    /// </summary>
    public static string CopyrightYearRange(ConversionTool product)
    {
        int firstYear = product switch
        {
            ConversionTool.JavaToCSharpConverter => 2008,
            ConversionTool.CSharpToJavaConverter => 2010,
            ConversionTool.CSharpToCPlusConverter => 2013,
            ConversionTool.JavaToCPlusConverter => 2015,
            _ => 2019
        };
        int lastYear = AppCore.ProductVersionDate.Year;

        return lastYear > firstYear ? firstYear + "-" + lastYear : lastYear.ToString();
    }
}
