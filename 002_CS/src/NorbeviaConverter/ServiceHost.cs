namespace CSharpToPythonConsole;

/// <summary>
/// The host of the program's services, set once at start (Program.Main sets the console's).
/// </summary>
internal abstract class ServiceHost {

	public static ServiceHost _current { get; set; }

	/// <summary>The host as the folder conversion reaches it (AppServices.Host).</summary>
	public static ServiceHost Host => _current;

	/// <summary>The host as the project conversion reaches it (ConversionHostProvider.Instance).</summary>
	public static ServiceHost Instance => _current;
}
