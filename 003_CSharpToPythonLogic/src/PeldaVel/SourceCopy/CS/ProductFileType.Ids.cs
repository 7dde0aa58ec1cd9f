global using _g73 = ProductFileType;

/// <summary>The members of <see cref="ProductFileType"/> under the ids the converter passes use (_g73).</summary>
public static partial class ProductFileType
{
    public static bool _g77 => IsCSharpToJava;
    public static bool _g83 => IsJavaToPython;
    public static bool _g85 => SourceIsVB;
    public static bool _g88 => SourceIsCSharp;
    public static bool Copyright_LorriVik_g91 => TargetIsJava;
    public static bool _g95 => ProductIsCPlus;
    public static string _g102 => SourceCodeExtension;
}
