namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The services that the conversion jobs of both programs reach through ServiceHost._current (the console named it).
/// </summary>
internal sealed class ConsoleServiceHost : ServiceHost {

	public ScriptManager _scriptManager { get; } = new ScriptManager(LibraryTypes.Instance.Assemblies);

	/// <summary>The script manager as the folder conversion reaches it: it reads the .NET types a conversion needs.</summary>
	public ScriptManager Detector => _scriptManager;

	/// <summary>The .NET assemblies the next conversion reads before its files are converted.</summary>
	public ConversionAssemblies Conversion { get; } = new ConversionAssemblies();

	/// <summary>The names of the assemblies a project conversion took from its references (packages, projects).</summary>
	public ReferencedProjectSet ReferencedProjects { get; } = new ReferencedProjectSet();
}
