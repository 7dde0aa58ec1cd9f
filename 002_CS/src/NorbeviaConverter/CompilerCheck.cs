using System.Resources;

namespace CSharpToPythonConsole;

/// <summary>
/// Checks at start that the conversion engine has what it reads while converting: its own data (the Free Edition
/// line limit) and the .NET core library whose types conversion looks up. A failed check stops the program
/// (ConsoleCommon.InitializeConsoleApp) and turns a snippet conversion into ViewAboutWindows.FailMessage.
/// </summary>
internal static class CompilerCheck {

	private const string EngineDataName = "utili.ybtime";

	public static bool _checkFailed { get; private set; }

	/// <summary>What the last check found missing; empty when nothing is.</summary>
	public static string _message { get; private set; } = "";

	public static void PerformCheck(out string message) {
		message = "";
		try {
			ResourceStore.Load(EngineDataName);
		}
		catch (MissingManifestResourceException exception) {
			message = exception.Message;
		}

		if (message.Length == 0 && PackageCatalog.LoadAssembly(AssemblyManager.SystemPrivateCoreLibName) == null) {
			message = "the .NET core library " + AssemblyManager.SystemPrivateCoreLibName + " could not be read from " + PackageCatalog.RuntimeFolder;
		}

		_message = message;
		_checkFailed = message.Length > 0;
	}
}
