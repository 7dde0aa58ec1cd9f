namespace CSharpToPythonLogic.ConvertProject;

/// <summary>The state of the project being converted, which the project conversion reads and fills (a <see cref="ProjectState"/>).</summary>
internal static class ProjectStateProvider
{
	public static ProjectFileAnalyzer Instance { get; } = new ProjectState();
}
