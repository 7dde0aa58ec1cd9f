namespace CSharpToPythonConsole;

/// <summary>
/// Lines the console writes between the parts of its output.
/// </summary>
internal static class ConsoleMessages {

	/// <summary>Separates the reports of the projects of a group.</summary>
	public static string Separator { get; } = new string('-', 80);
}
