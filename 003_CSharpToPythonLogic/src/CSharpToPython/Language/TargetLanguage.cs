/// <summary>The target language of the conversion (from <see cref="ProductFileType"/>); LanguageSettings is an alias of it.</summary>
internal static class TargetLanguage
{
    public static bool IsVisualBasic => ProductFileType.TargetIsVB;
    public static bool IsJava => ProductFileType.TargetIsJava;
    public static bool IsPython => ProductFileType.TargetIsPython;
    public static string Name => ProductFileType.Target;

    /// <summary>True when identifiers of the target language differ only by case are the same identifier.</summary>
    public static bool IgnoresCase => ProductFileType.TargetIsVB;
}
