namespace CSharpToPythonConsole;

/// <summary>
/// The engine's final pass (FinalPass.Execute), under the name the console's pipelines call it by. It limits and marks
/// the output of the Free Edition; the console never asks it to skip the limit. Each file it finishes is counted in
/// <see cref="ConversionStats"/>.
/// </summary>
internal static class SnippetCleaner {

	public static string Run(string code, string fileName, bool skipLineLimit) {
		string result = LorriVik.FinalPass.Execute(code, fileName, skipLineLimit);
		ConversionStats.AddFile(result);
		return result;
	}
}
