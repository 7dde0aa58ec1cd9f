using System.Threading.Tasks;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The assemblies a project conversion has taken from its package and project references, by simple name
/// (ConsoleServiceHost.ReferencedProjects): a project that another referenced project references again is not
/// resolved twice.
/// </summary>
internal sealed class ReferencedProjectSet {

	private readonly HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

	public void Add(string name) {
		names.Add(name);
	}

	public bool Contains(string name) {
		return names.Contains(name);
	}

	public void Clear() {
		names.Clear();
	}

	/// <summary>Forgets the names, after the project's references could not be resolved.</summary>
	public Task CleanUpAsync() {
		Clear();
		return Task.CompletedTask;
	}
}
