namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The host of the program's services: the conversion services both programs use (<see cref="ConsoleServiceHost"/>)
/// unless a program sets its own at start.
/// </summary>
internal abstract class ServiceHost {

	public static ServiceHost _current { get; set; } = new ConsoleServiceHost();

	/// <summary>The host as the folder conversion reaches it (AppServices.Host).</summary>
	public static ServiceHost Host => _current;

	/// <summary>The host as the project conversion reaches it (ConversionHostProvider.Instance).</summary>
	public static ServiceHost Instance => _current;
}
