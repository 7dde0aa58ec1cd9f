namespace CSharpToPythonConsole;

/// <summary>The engine's main conversion pass (String.LanguageConversionImpl), under the name the console's pipelines call it by.</summary>
internal static class LogicCleaner {

	public static string Run(string code, bool createCacheFilesFromCachedParsers, bool forSnippet, bool parserOption, string uniqueID) => global::String.LanguageConversionImpl(code, createCacheFilesFromCachedParsers, forSnippet, parserOption, uniqueID);
}
