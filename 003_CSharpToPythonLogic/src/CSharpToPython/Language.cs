/// <summary>The source language of the conversion, as the language-neutral passes test it (from <see cref="ProductFileType"/>).</summary>
internal static class Language
{
    public static bool IsCSharp => ProductFileType.SourceIsCSharp;
    public static bool IsJava => ProductFileType.SourceIsJava;
    public static bool IsCPlusPlus => ProductFileType.SourceIsCPlus;

    /// <summary>True when the target language names members in camel case (opAdd) rather than snake case (op_add).</summary>
    public static bool CamelCaseNames => ProductFileType.TargetIsJava;
}
