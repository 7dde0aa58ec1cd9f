namespace CSharpToPythonConsole;

/// <summary>Where the console saves converted code outside a folder or project conversion.</summary>
internal static class FileWriteGuard {

	/// <summary>The folder the last converted file was saved into (StaticStuff.SaveResultsToPythonFile); "" before the first.</summary>
	public static string _safeToWriteFilePath { get; set; } = "";
}
