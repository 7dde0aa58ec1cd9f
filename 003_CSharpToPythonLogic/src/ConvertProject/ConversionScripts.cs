namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The .NET type information that conversion looks types up in (the engine's assembly manager,
/// LibraryTypes.Instance.Assemblies): its set-up at start, which assemblies a snippet conversion reads (an option),
/// and what the last reading reports.
/// </summary>
internal static class ConversionScripts {

	private const string ScriptSourceKey = "snippet_reflected_assemblies";

	/// <summary>Gives the engine's assembly manager its loader: assemblies are read as metadata from the .NET folders.</summary>
	public static void Initialize() {
		LibraryTypes.Instance.Assemblies.InitializeAssemblyManager(PackageCatalog.LoadAssembly);
	}

	/// <summary>The assemblies a snippet conversion reads (a ScriptManager.ScriptSource), as the options keep it: all of the SDKs' by default.</summary>
	public static int _scriptSource => ConverterOptions.GetOption(ScriptSourceKey, (int)ScriptManager.ScriptSource.All);

	/// <summary>The assemblies the last reading could not read; empty when it read all.</summary>
	public static string _scriptsNeededForConversionsMessage { get; set; } = "";

	/// <summary>The report of the last reading, as the folder conversion prints it (ConsoleHelper.StatusMessage).</summary>
	public static string StatusMessage => _scriptsNeededForConversionsMessage;

	public static string UnreadAssemblies(IReadOnlyList<string> assemblyNames) {
		return "The .NET types of these assemblies could not be read, so conversion does without them: " + string.Join(", ", assemblyNames) + ".";
	}
}
