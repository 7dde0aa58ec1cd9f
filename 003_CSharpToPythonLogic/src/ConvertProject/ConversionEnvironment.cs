using System.Text.Json;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// Where a project conversion finds what lies outside the project: the project being converted as the file copying
/// asks about it, and the NuGet packages its references name.
/// </summary>
internal static class ConversionEnvironment
{
	/// <summary>The project being converted, as the copying of its other files asks which files it leaves out.</summary>
	public static ProjectState ProjectHandler => (ProjectState)ProjectStateProvider.Instance;

	/// <summary>The NuGet packages folder: NUGET_PACKAGES where it is set, otherwise ~/.nuget/packages.</summary>
	public static string NuGetPackagesFolder
	{
		get
		{
			string folder = Environment.GetEnvironmentVariable("NUGET_PACKAGES");
			if (!string.IsNullOrWhiteSpace(folder))
			{
				return Path.TrimEndingDirectorySeparator(folder.Trim());
			}

			string userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			return userProfile.Length > 0 ? Path.Combine(userProfile, ".nuget", "packages") : "";
		}
	}

	/// <summary>
	/// The assembly of a NuGet package in the packages folder: of the version the project restored
	/// (obj/project.assets.json), otherwise of the highest version there; from the lib folder of the target framework
	/// that suits the project best. Empty when the package or its assembly is not there.
	/// </summary>
	public static string FindAssemblyVersionFromNuGetPackage(string projectFolder, string packageId)
	{
		string packagesFolder = NuGetPackagesFolder;
		if (packagesFolder.Length == 0 || packageId.Length == 0)
		{
			return "";
		}

		string packageFolder = Path.Combine(packagesFolder, packageId.ToLowerInvariant());
		if (!Directory.Exists(packageFolder))
		{
			return "";
		}

		string version = RestoredVersion(projectFolder, packageId);
		string versionFolder = version.Length > 0 ? Path.Combine(packageFolder, version.ToLowerInvariant()) : "";
		if (!Directory.Exists(versionFolder))
		{
			string highestVersion = packageFolder.GetLastSubdirectoryAlphabetical();
			if (highestVersion.Length == 0)
			{
				return "";
			}
			versionFolder = Path.Combine(packageFolder, highestVersion);
		}

		string libFolder = Path.Combine(versionFolder, "lib");
		if (!Directory.Exists(libFolder))
		{
			return "";
		}

		bool targetsDotNetCore = ProjectHandler.TargetsDotNetCore;
		Version targetVersion = FrameworkVersion(ProjectHandler.ResolveProperties("$(TargetFramework)"));
		IEnumerable<string> frameworkFolders = Directory.GetDirectories(libFolder)
			.OrderByDescending(folder => FrameworkRank(Path.GetFileName(folder), targetsDotNetCore, targetVersion))
			.ThenByDescending(folder => FrameworkVersion(Path.GetFileName(folder)));
		foreach (string frameworkFolder in frameworkFolders)
		{
			foreach (string file in Directory.EnumerateFiles(frameworkFolder, "*.dll"))
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(file), packageId, StringComparison.OrdinalIgnoreCase))
				{
					return file;
				}
			}
		}
		return "";
	}

	/// <summary>The version of the package that the project's last restore chose (obj/project.assets.json); empty when unknown.</summary>
	private static string RestoredVersion(string projectFolder, string packageId)
	{
		string assetsFile = Path.Combine(projectFolder, "obj", "project.assets.json");
		if (!File.Exists(assetsFile))
		{
			return "";
		}

		try
		{
			using JsonDocument assets = JsonDocument.Parse(File.ReadAllText(assetsFile));
			if (assets.RootElement.TryGetProperty("libraries", out JsonElement libraries) && libraries.ValueKind == JsonValueKind.Object)
			{
				foreach (JsonProperty library in libraries.EnumerateObject())
				{
					int slash = library.Name.IndexOf('/');
					if (slash > 0 && string.Equals(library.Name.Substring(0, slash), packageId, StringComparison.OrdinalIgnoreCase))
					{
						return library.Name.Substring(slash + 1);
					}
				}
			}
		}
		catch (Exception exception) when (exception is JsonException || exception is IOException)
		{
		}
		return "";
	}

	/// <summary>
	/// How well a lib folder's target framework suits the project: .NET 5+ (not above the project's own version)
	/// then .NET Core then .NET Standard for a .NET project, .NET Framework then .NET Standard otherwise.
	/// </summary>
	private static int FrameworkRank(string framework, bool targetsDotNetCore, Version targetVersion)
	{
		framework = framework.ToLowerInvariant();
		if (framework.StartsWith("netstandard", StringComparison.Ordinal))
		{
			return 2;
		}
		if (framework.StartsWith("netcoreapp", StringComparison.Ordinal))
		{
			return targetsDotNetCore ? 3 : 0;
		}
		if (framework.StartsWith("net", StringComparison.Ordinal) && framework.Length > 3 && char.IsDigit(framework[3]))
		{
			bool dotNet5OrLater = framework.Contains('.', StringComparison.Ordinal);
			if (dotNet5OrLater)
			{
				if (!targetsDotNetCore)
				{
					return 0;
				}
				return targetVersion.Major > 0 && FrameworkVersion(framework) > targetVersion ? 1 : 4;
			}
			return targetsDotNetCore ? 1 : 4;
		}
		return 0;
	}

	/// <summary>The version of a target framework moniker ("net8.0" 8.0, "netstandard2.1" 2.1, "net462" 4.6.2).</summary>
	private static Version FrameworkVersion(string framework)
	{
		string digits = new string(framework.SkipWhile(c => !char.IsDigit(c)).TakeWhile(c => char.IsDigit(c) || c == '.').ToArray());
		if (digits.Length > 0 && !digits.Contains('.'))
		{
			digits = digits.Length == 1 ? digits + ".0" : string.Join('.', digits.ToCharArray());
		}
		return Version.TryParse(digits, out Version version) ? version : new Version(0, 0);
	}
}
