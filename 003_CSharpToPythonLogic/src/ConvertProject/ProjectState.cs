using System.Text.RegularExpressions;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The project being converted (ProjectStateProvider.Instance): what the engine's ProjectFileAnalyzer reads from its
/// project file (SDK style, target framework, designer forms), its folder and properties for "$(Name)" references,
/// its compile removals, and the framework assemblies it references.
/// </summary>
internal sealed class ProjectState : ProjectFileAnalyzer
{
	private static readonly Regex PropertyGroup = new Regex(@"<PropertyGroup\b[^>]*(?<!/)>(.*?)</PropertyGroup\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

	private static readonly Regex PropertyElement = new Regex(@"<([A-Za-z_][\w.-]*)\b[^>]*(?<!/)>([^<]*)</\1\s*>", RegexOptions.CultureInvariant);

	private static readonly Regex PropertyReference = new Regex(@"\$\(([A-Za-z_][\w.-]*)\)([\\/])?", RegexOptions.CultureInvariant);

	private const int MaxNestedProperties = 8;

	private readonly Dictionary<string, string> properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

	private string projectFilePath = "";

	/// <summary>The folder of the project file; empty before a project starts.</summary>
	public string ProjectFolder { get; private set; } = "";

	public bool IsSdkStyleProject => IsSdkStyle;

	public bool TargetsDotNetCore => IsDotNetCore;

	/// <summary>The forms whose designer files are left out of the conversion.</summary>
	public List<string> DesignerFormNames => DesignerFileNames;

	/// <summary>The framework assemblies the project references by name ("System.Core", "System.Xml"), read with the SDKs' before conversion.</summary>
	public List<string> ReferencedAssemblies { get; } = new List<string>();

	/// <summary>Starts the project of the project file: the state of the last project is forgotten.</summary>
	public void ClearProjectState(string projectFilePath)
	{
		Reset();
		this.projectFilePath = Path.GetFullPath(projectFilePath);
		ProjectFolder = Path.GetDirectoryName(this.projectFilePath) ?? "";
	}

	public override void Reset()
	{
		base.Reset();
		projectFilePath = "";
		ProjectFolder = "";
		properties.Clear();
		ReferencedAssemblies.Clear();
		CompileRemovals.Clear();
	}

	/// <summary>
	/// Reads the project file (ProjectFileAnalyzer.AnalyzeProjectFile); unless it is a legacy (pre-MSBuild) project,
	/// also its properties and compile removals, which the gathering of its files needs.
	/// </summary>
	public void CheckForLegacyProject(string projectFileContents, out bool isLegacyProject)
	{
		AnalyzeProjectFile(projectFileContents, out isLegacyProject);
		if (isLegacyProject)
		{
			return;
		}

		foreach (Match group in PropertyGroup.Matches(projectFileContents))
		{
			foreach (Match property in PropertyElement.Matches(group.Groups[1].Value))
			{
				properties[property.Groups[1].Value] = property.Groups[2].Value.Trim();
			}
		}

		CompileRemovals.Load(projectFileContents);
	}

	/// <summary>
	/// The text with its "$(Name)" references replaced as MSBuild evaluates them: the project's own properties,
	/// the project's folder and names, Debug and AnyCPU as configuration and platform, environment variables, and
	/// "" for a property that none of these defines.
	/// </summary>
	public string ResolveProperties(string text)
	{
		for (int depth = 0; depth < MaxNestedProperties && text.Contains("$(", StringComparison.Ordinal); depth++)
		{
			string resolved = PropertyReference.Replace(text, match =>
			{
				string value = PropertyValue(match.Groups[1].Value);
				if (match.Groups[2].Success && !value.EndsWith(Path.DirectorySeparatorChar) && !value.EndsWith('/') && !value.EndsWith('\\'))
				{
					value += match.Groups[2].Value;
				}
				return value;
			});
			if (resolved == text)
			{
				break;
			}
			text = resolved;
		}

		return text;
	}

	/// <summary>The item (a path relative to the project folder, an include pattern, or a full path) is taken out of the compile items.</summary>
	public bool IsRemovedItem(string item) => CompileRemovals.IsRemoved(item);

	/// <summary>The file is left out of the project's copied files (ConversionEnvironment.ProjectHandler): it is removed from the compile items.</summary>
	public bool IsExcludedFile(string path) => IsRemovedItem(path);

	/// <summary>The project's conversion has ended: the assemblies read for it are released and its state is forgotten.</summary>
	public void EndProjectConversion()
	{
		((ConsoleServiceHost)ServiceHost._current).Conversion.Release();
		Reset();
	}

	private string PropertyValue(string name)
	{
		if (properties.TryGetValue(name, out string value))
		{
			return value;
		}

		string folder = ProjectFolder.Length > 0 ? ProjectFolder + Path.DirectorySeparatorChar : "";
		switch (name.ToUpperInvariant())
		{
			case "MSBUILDPROJECTDIRECTORY":
				return ProjectFolder;
			case "MSBUILDTHISFILEDIRECTORY":
			case "PROJECTDIR":
				return folder;
			case "MSBUILDPROJECTNAME":
			case "PROJECTNAME":
				return Path.GetFileNameWithoutExtension(projectFilePath);
			case "MSBUILDPROJECTFILE":
			case "PROJECTFILENAME":
				return Path.GetFileName(projectFilePath);
			case "MSBUILDPROJECTFULLPATH":
			case "PROJECTPATH":
				return projectFilePath;
			case "MSBUILDPROJECTEXTENSION":
			case "PROJECTEXT":
				return Path.GetExtension(projectFilePath);
			case "CONFIGURATION":
				return "Debug";
			case "PLATFORM":
				return "AnyCPU";
		}

		return Environment.GetEnvironmentVariable(name) ?? "";
	}
}
