using System.Reflection;
using System.Reflection.PortableExecutable;
using System.Text;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The assemblies a project conversion resolves its references against: the trusted platform assemblies (TPA) that
/// its metadata load contexts read from (the .NET framework folders the options name and the running .NET's, then
/// the assemblies found for the project's references), which references the frameworks already satisfy, and the
/// reading of the others into the engine's user assemblies.
/// </summary>
internal static class AssemblyMappings
{
	private static readonly StringBuilder messages = new StringBuilder();

	private static List<string> trustedPlatformAssemblies;

	private static Dictionary<string, string> frameworkAssemblies;

	/// <summary>The assembly files the project's metadata load contexts resolve names against.</summary>
	public static List<string> TrustedPlatformAssemblies
	{
		get
		{
			if (trustedPlatformAssemblies == null)
			{
				trustedPlatformAssemblies = new List<string>(FrameworkAssemblies.Values);
			}
			return trustedPlatformAssemblies;
		}
	}

	/// <summary>What the resolution could not do (assemblies it could not read), one line each; empty when all went well.</summary>
	public static string Messages => messages.ToString().TrimEnd();

	/// <summary>Forgets the project's assemblies and messages: the trusted platform assemblies are the frameworks' again.</summary>
	public static void Reset()
	{
		trustedPlatformAssemblies = null;
		frameworkAssemblies = null;
		messages.Clear();
		((ConsoleServiceHost)ServiceHost._current).ReferencedProjects.Clear();
	}

	/// <summary>Forgets the messages of the last reading, so that Messages tells about the next one only.</summary>
	public static void ClearMessages()
	{
		messages.Clear();
	}

	/// <summary>The file is a .NET assembly (a PE file with metadata), not a native library.</summary>
	public static bool IsManagedAssembly(string path)
	{
		try
		{
			using FileStream stream = File.OpenRead(path);
			using var reader = new PEReader(stream);
			return reader.HasMetadata;
		}
		catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is BadImageFormatException)
		{
			return false;
		}
	}

	/// <summary>
	/// The assembly is one of the .NET frameworks' (for a .NET project): its name becomes the framework's spelling
	/// of it. False for an assembly that the project must bring itself.
	/// </summary>
	public static bool TryMapToCoreAssembly(ref string assemblyName)
	{
		foreach (string frameworkName in FrameworkAssemblies.Keys)
		{
			if (string.Equals(frameworkName, assemblyName, StringComparison.OrdinalIgnoreCase))
			{
				assemblyName = frameworkName;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The assembly is a framework assembly for a .NET Framework project: one the frameworks here provide
	/// (<paramref name="frameworkFolder"/> empty), or, on Windows, one of the global assembly cache, whose folder
	/// (holding a folder per version) is <paramref name="frameworkFolder"/>.
	/// </summary>
	public static bool TryMapToFrameworkAssembly(ref string assemblyName, out string frameworkFolder)
	{
		frameworkFolder = "";
		if (TryMapToCoreAssembly(ref assemblyName))
		{
			return true;
		}

		frameworkFolder = GlobalAssemblyCacheFolder(assemblyName);
		return frameworkFolder.Length > 0;
	}

	/// <summary>The options list the assembly among those whose references are not resolved (by simple or full name).</summary>
	public static bool IsIgnoredAssembly(string referenceName)
	{
		string simpleName = AssemblyNameParser.GetSimpleName(referenceName);
		foreach (string ignoredAssembly in ConverterOptions.IgnoredAssemblies)
		{
			if (string.Equals(ignoredAssembly, simpleName, StringComparison.OrdinalIgnoreCase) || string.Equals(ignoredAssembly, referenceName.Trim(), StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The options list the assembly among those whose references are not resolved, from now on (the assembly-resolution dialog's "Ignore - All Conversions").</summary>
	public static void IgnoreThisNonResolvableAssembly(string referenceName)
	{
		if (!IsIgnoredAssembly(referenceName))
		{
			ConverterOptions.AddIgnoredAssembly(referenceName);
		}
	}

	/// <summary>The file of a framework assembly (the frameworks here, or the global assembly cache on Windows); empty when there is none.</summary>
	public static string GetFrameworkAssemblyPath(string assemblyName)
	{
		if (FrameworkAssemblies.TryGetValue(assemblyName, out string path))
		{
			return path;
		}

		string cacheFolder = GlobalAssemblyCacheFolder(assemblyName);
		if (cacheFolder.Length > 0)
		{
			foreach (string versionFolder in Directory.EnumerateDirectories(cacheFolder))
			{
				string candidate = Path.Combine(versionFolder, assemblyName + ".dll");
				if (File.Exists(candidate))
				{
					return candidate;
				}
			}
		}
		return "";
	}

	/// <summary>
	/// Reads an assembly found for the project's references with the project's metadata load context and hands it
	/// to the assemblies the conversion reads (ConsoleServiceHost.Conversion); one that can't be read gets a message.
	/// </summary>
	public static void AddAssemblyToTrustedPlatformAssemblyFileList(MetadataLoadContext loadContext, PackageAssemblyInfo assemblyInfo)
	{
		var host = (ConsoleServiceHost)ServiceHost._current;
		try
		{
			Assembly assembly = loadContext.LoadFromAssemblyPath(assemblyInfo.Path);
			host.Conversion.Add(loadContext, assembly, assemblyInfo.Path);
			host.ReferencedProjects.Add(assembly.GetName().Name ?? assemblyInfo.AssemblyName);
		}
		catch (Exception exception) when (exception is IOException || exception is BadImageFormatException || exception is ArgumentException)
		{
			messages.AppendLine("The assembly " + assemblyInfo.Path + " could not be read: " + exception.Message);
		}
	}

	/// <summary>The assemblies of the framework folders, by simple name: the options' SDKs' first, then the running .NET's.</summary>
	private static Dictionary<string, string> FrameworkAssemblies
	{
		get
		{
			if (frameworkAssemblies != null)
			{
				return frameworkAssemblies;
			}

			var folders = new List<string>();
			foreach (PackageDefinition package in new[] { PackageCatalog.DefaultPackage, PackageCatalog.CustomPackage })
			{
				if (package != null)
				{
					folders.Add(PackageCatalog.ResolveFolder(package.FolderName));
				}
			}
			folders.Add(PackageCatalog.RuntimeFolder);

			frameworkAssemblies = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string folder in folders.Distinct())
			{
				if (folder.Length > 0 && Directory.Exists(folder))
				{
					foreach (string path in Directory.EnumerateFiles(folder, "*.dll"))
					{
						frameworkAssemblies.TryAdd(Path.GetFileNameWithoutExtension(path), path);
					}
				}
			}
			return frameworkAssemblies;
		}
	}

	private static string GlobalAssemblyCacheFolder(string assemblyName)
	{
		if (!OperatingSystem.IsWindows() || assemblyName.Length == 0)
		{
			return "";
		}

		string cache = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Microsoft.NET", "assembly");
		foreach (string kind in new[] { "GAC_MSIL", "GAC_32", "GAC_64" })
		{
			string folder = Path.Combine(cache, kind, assemblyName);
			if (Directory.Exists(folder))
			{
				return folder;
			}
		}
		return "";
	}
}
