namespace CSharpToPythonConsole;

/// <summary>
/// Phase 1 of the engine (ConvertCSharp), under the names the console's pipelines call it by. The lines of code it
/// reads are counted in <see cref="ConversionStats"/>.
/// </summary>
internal static class ConversionLogic {

	public static string PerformPhase1(string code, out int codeLineCount, bool isSnippet, bool unusedOption, string filePath, bool skipReservedWords) {
		string result = ConvertCSharp.ConvertCode(code, out codeLineCount, isSnippet, unusedOption, filePath, skipReservedWords);
		ConversionStats.AddLines(codeLineCount);
		return result;
	}

	public static string Phase1IdentifierAndCommentsFixesAndImprovementsOnly(string code) => ConvertCSharp.ConvertBlockLambdas(code);
}
