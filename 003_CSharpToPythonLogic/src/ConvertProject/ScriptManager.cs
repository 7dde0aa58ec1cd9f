using System.Threading.Tasks;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// Reads, before a snippet conversion, the .NET type information it needs: the assemblies that the script source
/// chooses, from the engine's assembly manager, those that are not read yet.
/// </summary>
internal sealed class ScriptManager {

	/// <summary>Which assemblies are read: the core library's and the SDKs' (Minimal and All, as the assembly manager
	/// loads them), or the core library and those of the namespaces the options assume imported (Mapped).</summary>
	public enum ScriptSource {
		Minimal,
		Mapped,
		All
	}

	private readonly AssemblyManager assemblies;

	private ScriptSource scriptSource = ScriptSource.All;

	public ScriptManager(AssemblyManager assemblies) {
		this.assemblies = assemblies;
	}

	/// <summary>An assembly the next conversion needs is not read yet (set by GetConversionScriptsNeeded).</summary>
	public bool _scriptsNeeded { get; private set; }

	public void SetScriptSource(ScriptSource source) {
		scriptSource = source;
	}

	/// <summary>Lists the assemblies the next conversion needs, after the options may have changed the SDKs or namespaces.</summary>
	public void GetConversionScriptsNeeded() {
		assemblies.RefreshCoreAssemblies();
		switch (scriptSource) {
			case ScriptSource.Minimal:
				assemblies.LoadMinimalAssemblies();
				break;
			case ScriptSource.Mapped:
				assemblies.LoadMappedAssemblies();
				break;
			default:
				assemblies.LoadAllAssemblies();
				break;
		}

		_scriptsNeeded = assemblies.HasAssembliesToReflect;
	}

	/// <summary>Reads the types of the assemblies listed; ConversionScripts._scriptsNeededForConversionsMessage names those that could not be read.</summary>
	public async Task SituateScriptsAsync() {
		await assemblies.ReflectAssembliesAsync();

		List<string> unreadAssemblies = new List<string>();
		foreach (AssemblyData assembly in assemblies.Assemblies) {
			if (assembly.LoadFailed) {
				unreadAssemblies.Add(assembly.Name);
			}
		}

		ConversionScripts._scriptsNeededForConversionsMessage = unreadAssemblies.Count > 0 ? ConversionScripts.UnreadAssemblies(unreadAssemblies) : "";
	}

	public void Refresh() => GetConversionScriptsNeeded();

	public bool IsEnabled => _scriptsNeeded;

	public Task RunAsync() => SituateScriptsAsync();
}
