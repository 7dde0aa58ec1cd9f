using System.Threading.Tasks;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The reading of a project and the resolution of its references (Cinnamon.References.cs), as both programs
/// reach it: the console's ProjectConverter, and the desktop's project conversion and assembly-resolution dialog,
/// which name its members CustomAssemblyPath and Cinnamon.
/// </summary>
internal static partial class Cinnamon
{
	/// <summary>
	/// Tells the user which references of a project could not be resolved to an assembly; false stops the project's
	/// conversion. The console prints them and goes on; the desktop asks in its assembly-resolution dialog.
	/// </summary>
	public static Func<List<MissingReference>, Task<bool>> PromptUser { get; set; } = missingReferences =>
	{
		// The default only reports the missing references and always returns true, so the
		// conversion goes on; a host that wants to stop on missing references sets its own
		// PromptUser.
		PromptUserForMissingFullReferences(missingReferences);
		return Task.FromResult(true);
	};

	/// <summary>The folder where the user last found an assembly; the resolution of the next references looks there too.</summary>
	public static string CustomPaths
	{
		// CustomPaths and LastAssemblyResolutionFolder are one value under two names; setting
		// either changes what the other returns.
		get => LastAssemblyResolutionFolder;
		set => LastAssemblyResolutionFolder = value;
	}

	/// <summary>Reads assemblies the user chose for unresolved references into the conversion (CouldNotResolveError says which failed).</summary>
	public static void ResolveAssemblies(List<PackageAssemblyInfo> assemblies, HashSet<string>? additionalAssemblyPaths) => AddAssembliesToTrustedPlatformAssemblyFileList(assemblies, additionalAssemblyPaths);

	/// <summary>Forgets the NuGet packages folder found and the errors of the last reading of assemblies, before the next one.</summary>
	public static void ClearAssemblyCache()
	{
		// Both are cleared together so that the next reading neither reuses the packages folder
		// nor reports the errors of the one before.
		nuGetPackagesFolder = null;
		AssemblyMappings.ClearMessages();
	}
}
