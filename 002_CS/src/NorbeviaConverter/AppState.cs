namespace CSharpToPythonConsole;

/// <summary>
/// The state of the console program that its start, the licence and the conversion jobs share.
/// </summary>
internal static class AppState {

	/// <summary>The Free Edition's limits apply (the engine's ConversionState.IsLimitedEdition); only a valid licence (ApplicationLicense.LoadLicense) lifts them.</summary>
	public static bool LimitedMode { get => ConversionState.IsLimitedEdition; set => ConversionState.IsLimitedEdition = value; }

	/// <summary>A conversion keeps its temporary files (ConverterTemp_*.tmp beside the output) until it ends.</summary>
	public static bool _protectTempFiles { get; set; }

	/// <summary>A snippet conversion is running.</summary>
	public static bool _protectAssociatedUIFolder { get; set; }

	/// <summary>The name of the file being converted; null between conversions.</summary>
	public static string _tempFilesUserFilename { get; set; }

	/// <summary>The maker's online service refused further requests; the program does not start.</summary>
	public static bool _rateLimitReached { get; set; }
}
