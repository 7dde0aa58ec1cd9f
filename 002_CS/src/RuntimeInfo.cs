namespace CSharpToPythonConsole;

/// <summary>
/// The .NET this program runs on, as the reading of a project's assemblies and the options' SDK folders need it.
/// </summary>
internal static class RuntimeInfo
{
	/// <summary>
	/// The folder of the .NET shared frameworks (Microsoft.NETCore.App, Microsoft.WindowsDesktop.App...): on Windows
	/// Program Files\dotnet\shared where it exists, otherwise the "shared" folder of the running .NET.
	/// </summary>
	public static string SharedFolder
	{
		get
		{
			if (OperatingSystem.IsWindows())
			{
				string programFilesShared = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\dotnet\\shared";
				if (Directory.Exists(programFilesShared))
				{
					return programFilesShared;
				}
			}

			return Path.GetDirectoryName(Path.GetDirectoryName(PackageCatalog.RuntimeFolder)) ?? "";
		}
	}

	/// <summary>
	/// The core assembly of the metadata load contexts that read a project's assemblies: the running .NET's
	/// System.Private.CoreLib, which the trusted platform assemblies hold, or mscorlib where they hold a .NET Framework's.
	/// </summary>
	public static string CoreAssemblyName
	{
		get
		{
			foreach (string path in AssemblyMappings.TrustedPlatformAssemblies)
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(path), AssemblyManager.SystemPrivateCoreLibName, StringComparison.OrdinalIgnoreCase))
				{
					return AssemblyManager.SystemPrivateCoreLibName;
				}
			}

			return AssemblyManager.MscorlibName;
		}
	}
}
