using System.Threading;
using System.Threading.Tasks;
using System.Reflection;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The .NET assemblies a conversion reads before its files are converted (ConsoleServiceHost.Conversion): those the
/// script manager lists for the options' SDKs, the framework assemblies a project references by name, and the
/// assemblies found for its package and project references (AssemblyMappings adds them with the metadata load
/// context that read them). Cancel and CleanUpAsync drop a project's assemblies when its references could not be
/// resolved; Release lets them go when the project's conversion ends.
/// </summary>
internal sealed class ConversionAssemblies {

	private readonly List<MetadataLoadContext> loadContexts = new List<MetadataLoadContext>();

	private CancellationTokenSource cancellation = new CancellationTokenSource();

	private Task reading = Task.CompletedTask;

	private bool projectAssembliesToRead;

	/// <summary>Adds an assembly a project references to the engine's user assemblies, to be read by the next ReadAsync.</summary>
	public void Add(MetadataLoadContext loadContext, Assembly assembly, string path) {
		if (!loadContexts.Contains(loadContext)) {
			loadContexts.Add(loadContext);
		}

		if (!LibraryTypes.Instance.UserAssemblies.ContainsAssembly(assembly.GetName().Name)) {
			LibraryTypes.Instance.UserAssemblies.AddDllFile(assembly, path, true);
			projectAssembliesToRead = true;
		}
	}

	/// <summary>
	/// Reads the types and members of the assemblies not read yet: the SDKs' (as the script manager lists them), then
	/// the project's, unless the project's reading was cancelled.
	/// </summary>
	public Task ReadAsync() {
		reading = ReadAssembliesAsync(cancellation.Token);
		return reading;
	}

	/// <summary>Stops the reading of the project's assemblies: a reading under way reads none of them, nor does the next, until CleanUpAsync.</summary>
	public void Cancel() {
		cancellation.Cancel();
	}

	/// <summary>Waits for a reading under way to stop, then lets the project's assemblies go (Release).</summary>
	public async Task CleanUpAsync() {
		try {
			await reading;
		}
		finally {
			Release();
		}
	}

	/// <summary>Lets the project's assemblies go: the engine forgets them and their metadata load contexts are closed.</summary>
	public void Release() {
		LibraryTypes.Instance.UserAssemblies.Clear();
		foreach (MetadataLoadContext loadContext in loadContexts) {
			loadContext.Dispose();
		}

		loadContexts.Clear();
		projectAssembliesToRead = false;
		if (cancellation.IsCancellationRequested) {
			cancellation.Dispose();
			cancellation = new CancellationTokenSource();
		}
	}

	private async Task ReadAssembliesAsync(CancellationToken token) {
		ScriptManager detector = ((ConsoleServiceHost)ServiceHost._current).Detector;
		detector.Refresh();
		if (detector.IsEnabled) {
			await detector.RunAsync();
			if (ConversionScripts.StatusMessage.Length > 0) {
				Console.WriteLine(ConversionScripts.StatusMessage);
			}
		}

		if (token.IsCancellationRequested) {
			return;
		}

		AddReferencedFrameworkAssemblies();
		if (projectAssembliesToRead && !token.IsCancellationRequested) {
			projectAssembliesToRead = false;
			await LibraryTypes.Instance.UserAssemblies.ReflectAssembliesAsync();
		}
	}

	/// <summary>The framework assemblies the project references by name that the SDKs' list lacks, read from the framework folders.</summary>
	private void AddReferencedFrameworkAssemblies() {
		foreach (string assemblyName in ConversionEnvironment.ProjectHandler.ReferencedAssemblies) {
			bool listed = LibraryTypes.Instance.UserAssemblies.ContainsAssembly(assemblyName);
			foreach (AssemblyData assemblyData in LibraryTypes.Instance.Assemblies.Assemblies) {
				listed = listed || string.Equals(assemblyData.Name, assemblyName, StringComparison.OrdinalIgnoreCase);
			}

			if (!listed) {
				Assembly assembly = PackageCatalog.LoadAssembly(assemblyName);
				if (assembly != null) {
					LibraryTypes.Instance.UserAssemblies.AddDllFile(assembly, assembly.Location, false);
					projectAssembliesToRead = true;
				}
			}
		}
	}
}
