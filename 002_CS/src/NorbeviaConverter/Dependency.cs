namespace CSharpToPythonConsole;

/// <summary>
/// What one conversion leaves behind for the next of the same run (the "> " prompt converts many): the engine's cancel
/// and truncation state, its symbol tables and registries, and the helper classes the converted code needed.
/// </summary>
internal static class Dependency {

	/// <summary>Forgets all of it before a folder or project conversion; the .NET assemblies already read stay read.</summary>
	public static void Reset() {
		AppCore.Reset();
		ConversionState.SafeClearLists();
		HelperFunctions.ClearAllHelperDetermination();
	}
}
