/*
 * Reads and stores the font family and size for four code views, each under its own pair of
 * user-setting keys. Missing values fall back to a per-platform default family and a size of 14.
 */
namespace CSharpToPython;
internal static class CodeFontSettings {
    private static string defaultFontFamily;
    private const float DefaultFontSize = 14f;
    private const string SnippetSourceFamilyKey = "snippet_source_font_family_name";
    private const string SnippetSourceSizeKey = "snippet_source_font_size_avalonia";
    private const string SnippetTargetFamilyKey = "snippet_target_font_family_name";
    private const string SnippetTargetSizeKey = "snippet_target_font_size_avalonia";
    private const string OriginalCodeFamilyKey = "original_code_font_family_name";
    private const string OriginalCodeSizeKey = "original_code_font_size_avalonia";
    private const string ConvertedCodeFamilyKey = "converted_code_font_family_name";
    private const string ConvertedCodeSizeKey = "converted_code_font_size_avalonia";
    /// <summary>
    /// Runs once before the first use, so the platform is checked only once: Linux gets "Noto
    /// Mono", every other platform gets "Consolas".
    /// </summary>
    static CodeFontSettings() {
        if (AppCore.Platform == HostPlatform.Linux) {
            defaultFontFamily = "Noto Mono";
        } else {
            defaultFontFamily = "Consolas";
        }
    }
    /// <summary>
    /// Each getter returns the stored value for its key, or the default when none is stored.
    /// </summary>
    public static void GetSnippetSourceFont(out string fontFamily, out float fontSize) {
        fontFamily = UserSettings.GetString(SnippetSourceFamilyKey, defaultFontFamily);
        fontSize = UserSettings.GetFloat(SnippetSourceSizeKey, 14f);
    }
    public static void GetSnippetTargetFont(out string fontFamily, out float fontSize) {
        fontFamily = UserSettings.GetString(SnippetTargetFamilyKey, defaultFontFamily);
        fontSize = UserSettings.GetFloat(SnippetTargetSizeKey, 14f);
    }
    public static void GetOriginalCodeFont(out string fontFamily, out float fontSize) {
        fontFamily = UserSettings.GetString(OriginalCodeFamilyKey, defaultFontFamily);
        fontSize = UserSettings.GetFloat(OriginalCodeSizeKey, 14f);
    }
    public static void GetConvertedCodeFont(out string fontFamily, out float fontSize) {
        fontFamily = UserSettings.GetString(ConvertedCodeFamilyKey, defaultFontFamily);
        fontSize = UserSettings.GetFloat(ConvertedCodeSizeKey, 14f);
    }
    /// <summary>
    /// Each setter overwrites both the family and the size for its view.
    /// </summary>
    public static void SetSnippetSourceFont(string fontFamily, float fontSize) {
        UserSettings.SetString(SnippetSourceFamilyKey, fontFamily);
        UserSettings.SetFloat(SnippetSourceSizeKey, fontSize);
    }
    public static void SetSnippetTargetFont(string fontFamily, float fontSize) {
        UserSettings.SetString(SnippetTargetFamilyKey, fontFamily);
        UserSettings.SetFloat(SnippetTargetSizeKey, fontSize);
    }
    public static void SetOriginalCodeFont(string fontFamily, float fontSize) {
        UserSettings.SetString(OriginalCodeFamilyKey, fontFamily);
        UserSettings.SetFloat(OriginalCodeSizeKey, fontSize);
    }
    public static void SetConvertedCodeFont(string fontFamily, float fontSize) {
        UserSettings.SetString(ConvertedCodeFamilyKey, fontFamily);
        UserSettings.SetFloat(ConvertedCodeSizeKey, fontSize);
    }
}
