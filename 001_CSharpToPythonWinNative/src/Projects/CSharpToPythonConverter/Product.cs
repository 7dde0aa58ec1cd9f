namespace CSharpToPython;
/// <summary>The languages of this product (from ProductFileType) and the option categories and features that follow from them.</summary>
internal static class Product {
    public static string SourceExtension => ProductFileType.SourceCodeExtension;
    public static string TargetExtension => ProductFileType.TargetFileExtension;
    /// <summary>Package and file options are for a Java target.</summary>
    public static bool HidePackageOptions => !ProductFileType.TargetIsJava;
    /// <summary>System headers are for a C++ target.</summary>
    public static bool HideSystemHeaders => !ProductFileType.TargetIsCPlus;
    /// <summary>Projects (.csproj, .vbproj) are converted from the .NET languages.</summary>
    public static bool NoProjectSupport => !(ProductFileType.SourceIsCSharp || ProductFileType.SourceIsVB);
    /// <summary>Referenced assemblies are examined for the .NET languages.</summary>
    public static bool NoAssemblySupport => !(ProductFileType.SourceIsCSharp || ProductFileType.SourceIsVB);
    public static bool NoProjectOptions => NoProjectSupport;
    public static bool NoProjectOptionsAlternate => NoProjectSupport;
}
