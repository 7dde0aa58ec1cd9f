namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The .NET this program runs on, as the reading of a project's assemblies needs it.
/// </summary>
internal static class RuntimeInfo
{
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
