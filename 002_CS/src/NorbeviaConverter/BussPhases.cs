namespace CSharpToPythonConsole;

/// <summary>
/// The engine's analysis passes (SourceInfoAcquirer), under the names the console's pipelines call them by: phases 2
/// to 5 (<see cref="PassKind"/>) fill the symbol tables that the converting passes read.
/// </summary>
internal static class BussPhases {

	public static void Run(string code, PassKind phase, bool startsInMethodBody, string sourceName) => SourceInfoAcquirer.AcquireSourceInfoPass(code, phase, startsInMethodBody, sourceName);

	/// <summary>The snippet is statements without a type or method around them.</summary>
	public static bool IsLooseSnippet(string code) => SourceInfoAcquirer.IsStatementSnippet(code);
}
