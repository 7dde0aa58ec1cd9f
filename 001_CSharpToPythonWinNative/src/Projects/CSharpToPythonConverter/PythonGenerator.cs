namespace CSharpToPython;
/// <summary>The engine's main conversion pass (String.LanguageConversionImpl), under the name the desktop's converters call it by.</summary>
internal static class PythonGenerator {
    public static string Process(string code, bool createCacheFilesFromCachedParsers, bool forSnippet, bool startsInMethodBody, string fileName) => global::String.LanguageConversionImpl(code, createCacheFilesFromCachedParsers, forSnippet, startsInMethodBody, fileName);
}
