namespace CSharpToPythonConsole;

/// <summary>
/// The Python imports that the type hints of the converted code need, as the engine collects them (ConversionState),
/// under the names the console's pipelines call them by.
/// </summary>
internal static class ImportStatements {

	/// <summary>Starts the converting passes: no type is current and no import is collected yet.</summary>
	public static void SafeClearLists() => ConversionState.Reset();

	/// <summary>Puts the collected imports before the converted code.</summary>
	public static void AddCollectedImports(ref string code) => ConversionState.FinishOutput(ref code);
}
