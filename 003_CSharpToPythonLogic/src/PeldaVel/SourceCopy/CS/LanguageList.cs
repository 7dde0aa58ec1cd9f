using System.Text.RegularExpressions;

/// <summary>The titles of the converter products and the pages where each is purchased.</summary>
internal static class LanguageList
{
    /// <summary>The product title: ConversionTool.CSharpToPythonConverter is "C# to Python Converter".</summary>
    public static string GetConversionTitle(ConversionTool tool)
    {
        string title = tool.ToString().Replace("CSharp", "C#").Replace("CPlus", "C++");
        title = Regex.Replace(title, "(?<=[a-z#+])(?=[A-Z])", " ");
        return title.Replace(" To ", " to ");
    }

    /// <summary>
    /// The purchase page named in the Free Edition notices. The maker's site is not known here, so the address is under
    /// the reserved example domain of the company name.
    /// </summary>
    public static string GetPurchaseUrl(ConversionTool tool)
    {
        string slug = GetConversionTitle(tool).ToLowerInvariant().Replace("c#", "csharp").Replace("c++", "cplusplus").Replace(' ', '-');
        return "https://" + AppCore.CompanyName.Replace(" ", "").ToLowerInvariant() + ".example/purchase/" + slug;
    }
}
