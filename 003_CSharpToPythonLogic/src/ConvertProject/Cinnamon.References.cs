/*
 * Finds the assemblies a project to be converted depends on and gathers the source files it
 * compiles, by plain string searches over project file text rather than an XML parser.
 * FindAssemblyReferences drives the reference scan: it reads extra search folders from the user
 * file and resets AssemblyMappings. It then runs the package, built-assembly, COM and
 * project-reference scans in that order, each of which adds found paths to the shared trusted
 * platform assembly list or records a MissingReference. ParseProjectFileProjects inlines imported
 * project files into an expanded copy, checks the project for legacy format, and hands the project
 * text to ParseProjectFileIncludes, which turns Include patterns into source file paths and their
 * project-relative folders. State is shared through ProjectStateProvider.Instance,
 * ConversionHostProvider.Instance, AssemblyMappings and a cached NuGet packages folder.
 */
using System.IO;
using System.Threading.Tasks;

namespace CSharpToPythonLogic.ConvertProject;

using CSharpToPythonLogic;
using System.Reflection;
using System.Text;
using LanguageSettings = LanguageStringData;

internal static partial class Cinnamon
{
	/// <summary>
	/// Stays null until the NuGetPackagesFolder getter first reads ConversionEnvironment; after a
	/// non-null answer the value is reused for every later lookup in this process.
	/// </summary>
	private static string? nuGetPackagesFolder;
	/// <summary>
	/// Settings key under which LastAssemblyResolutionFolder is read and written through ElnoRio.
	/// </summary>
	private const string LastAssemblyResolutionFolderKey = "last_assembly_resolution_folder";

	/// <summary>
	/// Built on each read so it always carries the current product name from AppCore.
	/// </summary>
	public static string LegacyProjectMessage => "Legacy pre-MSBuild projects are not converted by " + AppCore.CurrentProductName + ". Upgrade this project before converting.";

	/// <summary>
	/// Returns true only when all scans finish and either nothing is missing or PromptUser answers
	/// true. A false answer or any exception from a scan leaves result false, so the finally block
	/// cancels the conversion and cleans up before the method returns false or the exception
	/// continues upward.
	/// </summary>
	public static async Task<bool> FindAssemblyReferences(string projectFolder, string projectFileContents, string userFilePath, bool partOfProjectGroup, string projectFilePath)
	{
		// Set to true only as the last step of the try block, so every early return and every
		// exception path reaches the cleanup below.
		bool result = false;

		bool userFileExists = File.Exists(userFilePath);
		var notFoundFullReferencePaths = new List<MissingReference>();
		var assemblyResolutionFolders = new List<string>();

		// ReferencePath folders from the user file become the first folders
		// ResolveAssemblyReference searches for references that don't map to known assemblies.
		if (userFileExists)
		{
			ParseUserFileReferencePaths(userFilePath, assemblyResolutionFolders);
		}

		try
		{
			((ProjectState)ProjectStateProvider.Instance).ReferencedAssemblies.Clear();

			// Only the file name is passed on; FindGeneratedAssemblyReferences falls back to it
			// for the assembly name when the project has no AssemblyName element.
			string projectFileName = Path.GetFileName(projectFilePath);
			// Reset before scanning so mappings and messages left from an earlier project don't
			// mix into this one; messages gathered during the scan are printed right after.
			AssemblyMappings.Reset();
			FindProjectReferences(projectFolder, projectFileName, projectFileContents, notFoundFullReferencePaths, assemblyResolutionFolders, out bool foundGeneratedAssembly);
			if (AssemblyMappings.Messages.Length > 0)
			{
				System.Console.WriteLine(AssemblyMappings.Messages);
			}

			// Projects that don't target .NET Core get System.Core added after the scan, whether
			// or not the project names it.
			if (!((ProjectState)ProjectStateProvider.Instance).TargetsDotNetCore)
			{
				((ProjectState)ProjectStateProvider.Instance).ReferencedAssemblies.Add("System.Core");
			}

			// The user is asked only when at least one reference went unresolved; a false answer
			// ends the method with cleanup.
			if (notFoundFullReferencePaths.Count > 0 && !await PromptUser(notFoundFullReferencePaths))
			{
				return false;
			}

			result = true;
		}
		finally
		{
			// Cleanup order: cancel the running conversion, clear mappings, then await both
			// asynchronous cleanups before printing any messages the reset or cleanups produced.
			if (!result)
			{
				((ConversionHost)ConversionHostProvider.Instance).Conversion.Cancel();
				AssemblyMappings.Reset();
				await ((ConversionHost)ConversionHostProvider.Instance).Conversion.CleanUpAsync();
				await ((ConversionHost)ConversionHostProvider.Instance).ReferencedProjects.CleanUpAsync();

				if (AssemblyMappings.Messages.Length > 0)
				{
					System.Console.WriteLine(AssemblyMappings.Messages);
				}
			}
		}
		// Reached only after result was set to true, since the one false return leaves from inside
		// the try block.
		return true;
	}

	/// <summary>
	/// Calls PromptUser on each missing reference in list order; the first exception stops the
	/// remaining prompts and prints one console line instead.
	/// </summary>
	private static void PromptUserForMissingFullReferences(List<MissingReference> missingReferences)
	{
		try
		{
			foreach (var fullReferencePathItem in missingReferences)
			{
				fullReferencePathItem.PromptUser();
			}
		}
		catch
		{
			System.Console.WriteLine("Error displaying assembly resolution failure messages to console.");
		}
	}

	/// <summary>
	/// Order matters because each scan appends to the shared trusted assembly list, and
	/// AddAssembliesToTrustedPlatformAssemblyFileList skips an assembly whose file name is already
	/// present, so an earlier scan's copy of a DLL wins over a later one.
	/// </summary>
	private static void FindProjectReferences(string projectFolder, string projectFileName, string projectFileContents, List<MissingReference> missingReferences, List<string> assemblyResolutionFolders, out bool foundGeneratedAssembly)
	{
		FindPackageReferences(projectFolder, projectFileContents, missingReferences);
		FindGeneratedAssemblyReferences(projectFolder, projectFileName, projectFileContents, missingReferences, assemblyResolutionFolders, out foundGeneratedAssembly);
		FindComReferences(projectFolder, projectFileContents, missingReferences, assemblyResolutionFolders);
		FindProjectFileProjectReferences(projectFolder, projectFileContents, missingReferences, false);
	}

	/// <summary>
	/// Lazily reads the packages folder once per process; a null answer is fetched again on the
	/// next read.
	/// </summary>
	private static string NuGetPackagesFolder
	{
		get
		{
			if (nuGetPackagesFolder == null)
			{
				nuGetPackagesFolder = ConversionEnvironment.NuGetPackagesFolder;
			}
			return nuGetPackagesFolder;
		}
	}

	/// <summary>
	/// For each PackageReference it tries, in order: a built copy in the project's obj or bin
	/// folders (plus every managed DLL next to it), a NuGet lookup, and the obj/project.assets.json
	/// file. If none of these yields an assembly, the package is recorded as missing. Does nothing
	/// when no NuGet packages folder is known.
	/// </summary>
	private static void FindPackageReferences(string projectFolder, string projectFileContents, List<MissingReference> missingReferences)
	{
		if (string.IsNullOrEmpty(NuGetPackagesFolder))
		{
			return;
		}

		// Package assemblies that will each be registered individually at the end.
		var trustedPlatformAssemblies = new List<PackageAssemblyInfo>();
		// Managed DLLs found next to a built package that map to no known Core or Framework
		// assembly; they are only added to the trusted path list so dependencies can resolve.
		var unreferencedNetFxAssemblyPaths = new HashSet<string>();

		int referenceIndex = -1;
		// The search is ordinal, so the tag must be written with exactly this casing; starting at
		// referenceIndex + 1 moves past the previous match.
		while ((referenceIndex = TextSearch.IndexOfOrdinal(projectFileContents, "<PackageReference Include", referenceIndex + 1)) > -1)
		{
			string tagName = ((ProjectState)ProjectStateProvider.Instance).GetAttributeValue(projectFileContents, "<PackageReference Include", referenceIndex);
			// The package id is taken as the DLL name: a package "Foo.Bar" is looked for as
			// Foo.Bar.dll, and the newest copy under obj or bin is used.
			if (FindNewestBuiltFile(projectFolder, tagName + ".dll", out string localPath))
			{
				trustedPlatformAssemblies.Add(new PackageAssemblyInfo(localPath, false));
				var localPathFile = new FileInfo(localPath);
				string localPathFolder = localPathFile.Directory.FullName;
				var assemblyFiles = new List<string>();
				ProjectParsing.FindFiles(localPathFolder, "*.dll", assemblyFiles, false);
				// Tracks names without extension so a name seen twice in the folder is checked
				// once.
				var alreadyFoundAssemblyNames = new HashSet<string>();
				foreach (string assemblyFilePath in assemblyFiles)
				{
					if (AssemblyMappings.IsManagedAssembly(assemblyFilePath))
					{
						var assemblyFileInfo = new FileInfo(assemblyFilePath);
						string assemblyName;
						// A period after the first character splits off the extension, so
						// "Foo.Bar.dll" gives "Foo.Bar"; a name starting with a period is kept
						// whole.
						int periodIndex = assemblyFileInfo.Name.LastIndexOf('.');
						if (periodIndex > 0)
						{
							assemblyName = assemblyFileInfo.Name.Substring(0, periodIndex);
						}
						else
						{
							assemblyName = assemblyFileInfo.Name;
						}
						if (!alreadyFoundAssemblyNames.Contains(assemblyName))
						{
							alreadyFoundAssemblyNames.Add(assemblyName);
							// Names that map to a Core or Framework assembly are already covered;
							// only unmapped ones are kept as extra paths.
							if (((ProjectState)ProjectStateProvider.Instance).TargetsDotNetCore)
							{
								if (!AssemblyMappings.TryMapToCoreAssembly(ref assemblyName))
								{
									unreferencedNetFxAssemblyPaths.Add(assemblyFilePath);
								}
							}
							else if (!AssemblyMappings.TryMapToFrameworkAssembly(ref assemblyName, out _))
							{
								unreferencedNetFxAssemblyPaths.Add(assemblyFilePath);
							}
						}
					}
				}
				// A built copy settles this package, so the NuGet and assets lookups are skipped.
				continue;
			}

			// The first "/>" after the tag bounds the Version search below; when none remains in
			// the file, the scan ends at once, before the registration step at the end of the
			// method.
			int nextTagEnd = TextSearch.IndexOfOrdinal(projectFileContents, "/>", referenceIndex);
			if (nextTagEnd == -1)
			{
				return;
			}

			// The package id is passed both as package id and as assembly file name, and
			// executables are not accepted.
			if (ParseAssemblyVersionFromNuGet(projectFolder, tagName, tagName, false, out string localAssemblyFile))
			{
				trustedPlatformAssemblies.Add(new PackageAssemblyInfo(localAssemblyFile, false));
				continue;
			}

			// A "Version" text counts only if it lies before the end of this tag; otherwise it
			// belongs to a later element.
			int versionIndex = TextSearch.IndexOfOrdinal(projectFileContents, "Version", referenceIndex);
			string versionNumber;
			if (versionIndex > -1 && versionIndex < nextTagEnd)
			{
				versionNumber = ((ProjectState)ProjectStateProvider.Instance).GetAttributeValue(projectFileContents, "Version", versionIndex);
			}
			else
			{
				// An empty version makes the assets lookup accept the first entry of the package,
				// whatever its version.
				versionNumber = "";
			}

			string assetsFile = projectFolder + Path.DirectorySeparatorChar + @"obj" + Path.DirectorySeparatorChar + @"project.assets.json";
			if (File.Exists(assetsFile))
			{
				string assetsFileContents;
				ProjectParsing.ReadFileContents(assetsFile, out assetsFileContents);
				// Package entries are looked for only after the "libraries" key, where each key
				// has the form "name/version".
				int librariesIndex = TextSearch.IndexOfOrdinal(assetsFileContents, "\"libraries\":");
				if (librariesIndex > -1)
				{
					int packageTagIndex;
					if (versionNumber.Length > 0)
					{
						// With version 1.2.3 the exact key "Foo/1.2.3" is matched; without a
						// version the first key starting with "Foo/" is used.
						packageTagIndex = TextSearch.IndexOfOrdinal(assetsFileContents, "\"" + tagName + "/" + versionNumber + "\"", librariesIndex);
					}
					else
					{
						packageTagIndex = TextSearch.IndexOfOrdinal(assetsFileContents, "\"" + tagName + "/", librariesIndex);
					}
					if (packageTagIndex > -1)
					{
						// The first closing brace after the entry bounds the path lookup, so a
						// "path" key is accepted only inside this package's object.
						int packageTagEnd = assetsFileContents.IndexOf('}', packageTagIndex);
						if (packageTagEnd > -1)
						{
							int pathTagIndex = TextSearch.IndexOfOrdinal(assetsFileContents, "\"path\":", packageTagIndex);
							if (pathTagIndex > -1 && pathTagIndex < packageTagEnd)
							{
								int endLocation = assetsFileContents.IndexOf(',', pathTagIndex);
								if (endLocation > -1)
								{
									int colonLocation = assetsFileContents.IndexOf(':', pathTagIndex);
									// The value is taken between the colon and the next comma and
									// then trimmed; it must be a quoted string, so "path":
									// "foo/1.2.3", gives foo/1.2.3, whose slashes become the
									// platform separator.
									string pathTagValue = assetsFileContents.Substring(colonLocation + 1, endLocation - colonLocation - 1);
									pathTagValue = pathTagValue.Trim();
									if (pathTagValue.StartsWith('"') && pathTagValue.EndsWith('"'))
									{
										string localPathFolder = pathTagValue.Substring(1, pathTagValue.Length - 2).Replace('/', Path.DirectorySeparatorChar);

										// The files array is the first "files" key after the
										// entry; it is not bounded by the entry's closing brace.
										int filesTagIndex = TextSearch.IndexOfOrdinal(assetsFileContents, "\"files\":", packageTagIndex);
										if (filesTagIndex > -1)
										{
											// The array text runs up to the first closing bracket
											// after the key.
											int filesTagEnd = assetsFileContents.IndexOf(']', filesTagIndex);
											if (filesTagEnd > -1)
											{
												string filesTagValue = assetsFileContents.Substring(filesTagIndex, filesTagEnd - filesTagIndex);
												var addedAssemblies = new HashSet<string>();
												int dllExtensionIndex = -1;
												while ((dllExtensionIndex = TextSearch.IndexOfIgnoreCase(filesTagValue, ".dll", dllExtensionIndex + 1)) > -1)
												{
													int fileStart = filesTagValue.LastIndexOf('"', dllExtensionIndex);
													if (fileStart > -1)
													{
														int fileEnd = filesTagValue.IndexOf('"', dllExtensionIndex);
														if (fileEnd > -1)
														{
															string localPathSubString = filesTagValue.Substring(fileStart + 1, fileEnd - fileStart - 1);
															string fullLocalPath = NuGetPackagesFolder + Path.DirectorySeparatorChar + localPathFolder + Path.DirectorySeparatorChar + localPathSubString;
															fullLocalPath = fullLocalPath.Replace('/', Path.DirectorySeparatorChar);

															if (File.Exists(fullLocalPath) && AssemblyMappings.IsManagedAssembly(fullLocalPath))
															{
																string localPathFileName = new FileInfo(fullLocalPath).Name;
																// Deduplicates by file name, so when several target
																// framework folders hold Foo.dll only the first one
																// listed in the files array is registered.
																if (!addedAssemblies.Contains(localPathFileName))
																{
																	addedAssemblies.Add(localPathFileName);
																	trustedPlatformAssemblies.Add(new PackageAssemblyInfo(fullLocalPath, false));
																}
															}
														}
													}
												}
												// Only a package that produced at least one existing
												// managed DLL counts as resolved; otherwise control
												// falls through to the missing record.
												if (addedAssemblies.Count > 0)
												{
													continue;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Package names go in the first argument, whereas project references use the second.
			MissingReference.Record(missingReferences, tagName, "", false);
		}

		if (trustedPlatformAssemblies.Count > 0)
		{
			// Registration happens once for all packages, so a single load context sees every
			// collected path.
			AddAssembliesToTrustedPlatformAssemblyFileList(trustedPlatformAssemblies, unreferencedNetFxAssemblyPaths);
		}
	}

	/// <summary>
	/// Appends each assembly to the shared trusted list unless its exact path is present or another
	/// entry already has the file name AssemblyName + ".dll" (case-insensitive), in which case it
	/// is marked IsAlreadyTrusted. Extra paths are then appended, a metadata load context is built
	/// over the whole list, and each newly added assembly is registered through AssemblyMappings.
	/// </summary>
	public static void AddAssembliesToTrustedPlatformAssemblyFileList(List<PackageAssemblyInfo> assemblyInfos, HashSet<string>? additionalAssemblyPaths)
	{
		// This is the shared list itself, so every addition here persists for later scans and
		// later calls.
		List<string> TPA = AssemblyMappings.TrustedPlatformAssemblies;

		foreach (PackageAssemblyInfo assemblyInfo in assemblyInfos)
		{
			if (!TPA.Contains(assemblyInfo.Path))
			{
				foreach (string existingPath in TPA)
				{
					// Compares only the file name part: an existing "C:\lib\Foo.dll" matches an
					// assembly whose AssemblyName is "Foo".
					int pathEnd = TextSearch.LastIndexOfDirectorySeparator(existingPath, -1);
					if (pathEnd > -1)
					{
						if (TextSearch.EqualsIgnoreCase(existingPath.Substring(pathEnd + 1), assemblyInfo.AssemblyName + ".dll"))
						{
							assemblyInfo.IsAlreadyTrusted = true;
							break;
						}
					}
				}
				// Marked assemblies are neither added here nor registered below.
				if (!assemblyInfo.IsAlreadyTrusted)
				{
					TPA.Add(assemblyInfo.Path);
				}
			}
		}

		// Null for project and COM references; package scans pass their unmapped sibling DLLs.
		if (additionalAssemblyPaths != null)
		{
			foreach (string netFxPath in additionalAssemblyPaths)
			{
				if (!TPA.Contains(netFxPath))
				{
					TPA.Add(netFxPath);
				}
			}
		}

		// Built after all additions so the resolver can find every newly added assembly and its
		// dependencies by path.
		var loadContext = new MetadataLoadContext(new PathAssemblyResolver(TPA), RuntimeInfo.CoreAssemblyName);

		foreach (PackageAssemblyInfo assemblyInfo in assemblyInfos)
		{
			if (!assemblyInfo.IsAlreadyTrusted)
			{
				AssemblyMappings.AddAssemblyToTrustedPlatformAssemblyFileList(loadContext, assemblyInfo);
			}
		}
	}

	/// <summary>
	/// Handles both forms of ProjectReference. With a closing tag the id comes from a Name element;
	/// in the self-closing form it comes from the referenced project's file name. Each referenced
	/// project file is read for its AssemblyName and searched recursively with isNestedReference
	/// set, which also skips PrivateAssets=All references and projects already in
	/// ReferencedProjects. The assembly is then looked for as a built DLL, a built EXE, or through
	/// NuGet, else recorded as missing.
	/// </summary>
	private static void FindProjectFileProjectReferences(string projectFolder, string projectFileContents, List<MissingReference> missingReferences, bool isNestedReference = false)
	{
		var assemblyInfos = new List<PackageAssemblyInfo>();
		int projectReferenceIndex = -1;
		while ((projectReferenceIndex = TextSearch.IndexOfIgnoreCase(projectFileContents, "<ProjectReference Include", projectReferenceIndex + 1)) > -1)
		{
			string packageId = "";
			string projectReference;

			// A closing tag anywhere later in the file selects the element form.
			int endReferenceLocation = TextSearch.IndexOfIgnoreCase(projectFileContents, "</ProjectReference>", projectReferenceIndex);
			if (endReferenceLocation > -1)
			{
				if (isNestedReference)
				{
					// Nested references marked private in element form are not followed, since
					// they don't flow to the referencing project.
					int privateAssetsLocation = TextSearch.IndexOfIgnoreCase(projectFileContents, "PrivateAssets>All</PrivateAssets>", projectReferenceIndex);
					if (privateAssetsLocation > -1 && privateAssetsLocation < endReferenceLocation)
					{
						continue;
					}
				}

				// The text from the tag start up to the closing tag, with MSBuild properties
				// resolved, is what the Name and path searches below read.
				projectReference = projectFileContents.Substring(projectReferenceIndex, endReferenceLocation - projectReferenceIndex);
				projectReference = ((ProjectState)ProjectStateProvider.Instance).ResolveProperties(projectReference);

				int nameIndex = TextSearch.IndexOfIgnoreCase(projectReference, "<Name>", 0);
				if (nameIndex > -1)
				{
					int endNameIndex = TextSearch.IndexOfIgnoreCase(projectReference, "</Name>", nameIndex);
					if (endNameIndex > -1)
					{
						int startIndex = nameIndex + "<Name>".Length;
						packageId = projectReference.Substring(startIndex, endNameIndex - startIndex);
					}
				}
			}
			else
			{
				// Self-closing form: the reference text runs up to the next "/>".
				endReferenceLocation = TextSearch.IndexOfOrdinal(projectFileContents, "/>", projectReferenceIndex);

				if (isNestedReference)
				{
					// Same private-asset skip as above, written as an attribute.
					int privateAssetsLocation = TextSearch.IndexOfIgnoreCase(projectFileContents, @"PrivateAssets=""All""", projectReferenceIndex);
					if (privateAssetsLocation > -1 && privateAssetsLocation < endReferenceLocation)
					{
						continue;
					}
				}

				projectReference = projectFileContents.Substring(projectReferenceIndex, endReferenceLocation - projectReferenceIndex);
				projectReference = ((ProjectState)ProjectStateProvider.Instance).ResolveProperties(projectReference);

				// Extensions are tried in the order .vbproj, .csproj, .fsproj; the first one found
				// marks where the project name ends.
				int csProjIndex = TextSearch.IndexOfIgnoreCase(projectReference, ".vbproj");
				if (csProjIndex == -1)
				{
					csProjIndex = TextSearch.IndexOfIgnoreCase(projectReference, ".csproj");
				}
				if (csProjIndex == -1)
				{
					csProjIndex = TextSearch.IndexOfIgnoreCase(projectReference, ".fsproj");
				}

				if (csProjIndex > -1)
				{
					// Searches backward from the extension for the nearest '/', '\' or quote, so
					// Include="..\Lib\Foo.csproj" gives the id "Foo".
					int directorySeparatorLocationFound = projectReference.LastIndexOfAny(['/', '\\', '"'], csProjIndex);
					if (directorySeparatorLocationFound > -1)
					{
						packageId = projectReference.Substring(directorySeparatorLocationFound + 1, csProjIndex - directorySeparatorLocationFound - 1);
					}
				}
			}

			// A reference with no derivable id is skipped without a missing record.
			if (packageId.Length == 0)
			{
				continue;
			}

			if (isNestedReference && ((ConversionHost)ConversionHostProvider.Instance).ReferencedProjects.Contains(packageId))
			{
				continue;
			}

			// Defaults to the id and is replaced by the referenced project's AssemblyName when
			// that file can be read.
			string assemblyName = packageId;
			// The first quoted value in the reference text is taken as the referenced project's
			// path.
			int sourcePathStart = projectReference.IndexOf('"');
			if (sourcePathStart > -1)
			{
				int sourcePathEnd = projectReference.IndexOf('"', sourcePathStart + 1);
				if (sourcePathEnd > -1)
				{
					int pathLength = sourcePathEnd - sourcePathStart - 1;
					string sourcePath = projectReference.Substring(sourcePathStart + 1, pathLength).Replace('/', Path.DirectorySeparatorChar);
					// Paths with ".." are combined against this project's folder; the folder part
					// is resolved separately and the file name appended. Other paths are used
					// exactly as written.
					if (sourcePath.Contains(".."))
					{
						int lastPathSeparator = TextSearch.LastIndexOfDirectorySeparator(sourcePath, -1);
						if (lastPathSeparator > -1)
						{
							string sourceFolder = sourcePath.Substring(0, lastPathSeparator);
							string projectFile = sourcePath.Substring(lastPathSeparator + 1);
							sourcePath = ProjectParsing.CombineRelativePath(projectFolder, sourceFolder) + Path.DirectorySeparatorChar + projectFile;
						}
					}
					if (File.Exists(sourcePath))
					{
						ProjectParsing.ReadFileContents(sourcePath, out string project);
						// The first AssemblyName element of the referenced project, with
						// properties resolved through the current ProjectState.
						int assemblyNameStart = TextSearch.IndexOfOrdinal(project, "<AssemblyName>");
						if (assemblyNameStart > -1)
						{
							int assemblyNameEnd = TextSearch.IndexOfOrdinal(project, "</AssemblyName", assemblyNameStart);
							if (assemblyNameEnd > -1)
							{
								int startIndex = assemblyNameStart + "<AssemblyName>".Length;
								assemblyName = project.Substring(startIndex, assemblyNameEnd - startIndex).Trim();
								assemblyName = ((ProjectState)ProjectStateProvider.Instance).ResolveProperties(assemblyName);
							}
						}

						var projectReferenceFileInfo = new FileInfo(sourcePath);
						// Recurses with the referenced project's own folder, so its references
						// resolve relative to where it lives.
						FindProjectFileProjectReferences(projectReferenceFileInfo.DirectoryName, project, missingReferences, true);
					}
				}
			}
			// Built output is looked for under the referencing project's folder, DLL before EXE,
			// then through NuGet with executables allowed.
			if (FindNewestBuiltFile(projectFolder, assemblyName + ".dll", out string assemblyPath))
			{
				assemblyInfos.Add(new PackageAssemblyInfo(assemblyPath, false));
			}
			else if (FindNewestBuiltFile(projectFolder, assemblyName + ".exe", out assemblyPath))
			{
				assemblyInfos.Add(new PackageAssemblyInfo(assemblyPath, false));
			}
			else if (ParseAssemblyVersionFromNuGet(projectFolder, packageId, assemblyName, true, out string localAssemblyFile))
			{
				assemblyInfos.Add(new PackageAssemblyInfo(localAssemblyFile, false));
			}
			else
			{
				// Project references put the id in the second argument, leaving the first empty.
				MissingReference.Record(missingReferences, "", packageId, false);
			}
		}

		// One registration call covers all project references found at this level of recursion.
		if (assemblyInfos.Count > 0)
		{
			AddAssembliesToTrustedPlatformAssemblyFileList(assemblyInfos, null);
		}
	}

	/// <summary>
	/// Finds the project's own earlier build output under bin and reads the names of assemblies it
	/// references from its metadata. Each name that maps to a known Core or Framework assembly is
	/// resolved like a project reference; unmapped names are skipped. When no build output is
	/// found, foundGeneratedAssembly stays false.
	/// </summary>
	private static void FindGeneratedAssemblyReferences(string projectFolder, string projectFileName, string projectFileContents, List<MissingReference> missingReferences, List<string> assemblyResolutionFolders, out bool foundGeneratedAssembly)
	{
		foundGeneratedAssembly = false;

		int assemblyNameIndex = TextSearch.IndexOfIgnoreCase(projectFileContents, "<AssemblyName>");
		string assemblyName;
		if (assemblyNameIndex > -1)
		{
			// Case-insensitive search; the element's value is read from the position found.
			assemblyName = ((ProjectState)ProjectStateProvider.Instance).GetElementValue(projectFileContents, "<AssemblyName>", assemblyNameIndex);
		}
		else
		{
			// Without an AssemblyName element the project file name minus its extension is used:
			// "App.csproj" gives "App"; a name with no period after the first character stops the
			// scan.
			int periodIndex = projectFileName.LastIndexOf('.');
			if (periodIndex > 0)
			{
				assemblyName = projectFileName.Substring(0, periodIndex);
			}
			else
			{
				return;
			}
		}

		string dllName = assemblyName + ".dll";
		string exeName = assemblyName + ".exe";
		char pathSeparator;
		// Any '/' in the project folder makes '/' the separator for the bin path; otherwise '\' is
		// used.
		if (projectFolder.Contains('/'))
		{
			pathSeparator = '/';
		}
		else
		{
			pathSeparator = '\\';
		}

		// Only a DLL is accepted for .NET Core targets; other targets may also use an EXE of the
		// same name.
		if (!ProjectParsing.FindFile(projectFolder + pathSeparator + "bin", dllName, out string foundAssembly))
		{
			if (!((ProjectState)ProjectStateProvider.Instance).TargetsDotNetCore)
			{
				if (!ProjectParsing.FindFile(projectFolder + pathSeparator + "bin", exeName, out foundAssembly))
				{
					return;
				}
			}
			else
			{
				return;
			}
		}

		foundGeneratedAssembly = true;

		// Loads the found assembly's metadata only; its code is never run.
		var referencedAssemblyNames = GetReferencedAssemblyNames(foundAssembly);

		foreach (var referencedAssemblyName in referencedAssemblyNames)
		{
			string name = referencedAssemblyName.Name;
			string updatedName;

			// TryMap may rewrite the name by ref, and the rewritten name is what gets resolved.
			if (((ProjectState)ProjectStateProvider.Instance).TargetsDotNetCore)
			{
				if (!AssemblyMappings.TryMapToCoreAssembly(ref name))
				{
					continue;
				}
			}
			else
			{
				if (!AssemblyMappings.TryMapToFrameworkAssembly(ref name, out updatedName))
				{
					continue;
				}
			}

			// Empty hint path and not a COM reference; the found path is not used here, since the
			// effect wanted is the ReferencedAssemblies entry or missing record made inside.
			ResolveAssemblyReference(projectFileContents, "", name, false, projectFolder, assemblyResolutionFolders, missingReferences, out string assemblyPath_Unused);
		}
	}

	/// <summary>
	/// Adds the assembly to the shared trusted list if it is absent, so the load context can open
	/// it, then returns the names it references, or null when loading yields no assembly.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("ReflectionAnalysis", "IL2026", Justification = "This method inspects user-provided assemblies at runtime, not trimmed application assemblies.")]
	private static AssemblyName[] GetReferencedAssemblyNames(string assemblyPath)
	{
		// The path stays in the shared list after this call.
		List<string> TPA = AssemblyMappings.TrustedPlatformAssemblies;

		if (!TPA.Contains(assemblyPath))
		{
			TPA.Add(assemblyPath);
		}

		var loadContext = new MetadataLoadContext(new PathAssemblyResolver(TPA), RuntimeInfo.CoreAssemblyName);

		var assembly = loadContext.LoadFromAssemblyPath(assemblyPath);

		if (assembly is not null)
		{
			return assembly.GetReferencedAssemblies();
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// For each Reference Include entry it takes the simple name and continues only if
	/// TryMapToFrameworkAssembly accepts it. A HintPath is used only when one appears before the
	/// next closing Reference tag, and the whole is handed to ResolveAssemblyReference.
	/// </summary>
	private static void FindStandardAssemblyReferences(string projectFolder, string projectFileContents, List<MissingReference> missingReferences, List<string> assemblyResolutionFolders)
	{
		int assemblyReferenceIndex = -1;
		while ((assemblyReferenceIndex = TextSearch.IndexOfIgnoreCase(projectFileContents, "<Reference Include", assemblyReferenceIndex + 1)) > -1)
		{
			string assemblyName = AssemblyNameParser.GetSimpleName(((ProjectState)ProjectStateProvider.Instance).GetAttributeValue(projectFileContents, "<Reference Include", assemblyReferenceIndex));
			if (AssemblyMappings.TryMapToFrameworkAssembly(ref assemblyName, out string updatedAssemblyName))
			{
				string hintPath = "";
				string assemblyPath;
				if (assemblyReferenceIndex > -1)
				{
					int referenceTagEnd = TextSearch.IndexOfOrdinal(projectFileContents, "</Reference>", assemblyReferenceIndex);
					if (referenceTagEnd > -1)
					{
						int hintPathIndex = TextSearch.IndexOfOrdinal(projectFileContents, "<HintPath>", assemblyReferenceIndex);
						if (hintPathIndex > -1 && hintPathIndex < referenceTagEnd)
						{
							hintPath = ((ProjectState)ProjectStateProvider.Instance).GetElementValue(projectFileContents, "<HintPath>", hintPathIndex);
						}
					}
				}
				ResolveAssemblyReference(projectFileContents, hintPath, assemblyName, false, projectFolder, assemblyResolutionFolders, missingReferences, out assemblyPath);
			}
		}
	}

	/// <summary>
	/// Resolves each COMReference with isComReference set, so file lookups use the "Interop."
	/// prefix. Found paths are registered together, flagged true in PackageAssemblyInfo.
	/// </summary>
	private static void FindComReferences(string projectFolder, string projectFileContents, List<MissingReference> missingReferences, List<string> assemblyResolutionFolders)
	{
		var comAssemblies = new List<PackageAssemblyInfo>();
		int comReferenceIndex = -1;
		while ((comReferenceIndex = TextSearch.IndexOfIgnoreCase(projectFileContents, "<COMReference Include", comReferenceIndex + 1)) > -1)
		{
			string assemblyName = ((ProjectState)ProjectStateProvider.Instance).GetAttributeValue(projectFileContents, "<COMReference Include", comReferenceIndex);
			// Two type library names are swapped for different assembly names before lookup.
			if (assemblyName == "Microsoft.Office.Core")
			{
				assemblyName = "office";
			}
			else if (assemblyName == "VBIDE")
			{
				assemblyName = "Microsoft.Vbe.Interop";
			}

			string hintPath = "";
			string assemblyPath;
			if (comReferenceIndex > -1)
			{
				// A HintPath counts only when it appears before the next closing ComReference tag,
				// matched ordinally with that exact casing.
				int referenceTagEnd = TextSearch.IndexOfOrdinal(projectFileContents, "</ComReference>", comReferenceIndex);
				if (referenceTagEnd > -1)
				{
					int hintPathIndex = TextSearch.IndexOfOrdinal(projectFileContents, "<HintPath>", comReferenceIndex);
					if (hintPathIndex > -1 && hintPathIndex < referenceTagEnd)
					{
						hintPath = ((ProjectState)ProjectStateProvider.Instance).GetElementValue(projectFileContents, "<HintPath>", hintPathIndex);
					}
				}
			}
			ResolveAssemblyReference(projectFileContents, hintPath, assemblyName, true, projectFolder, assemblyResolutionFolders, missingReferences, out assemblyPath);
			// Empty when the reference was resolved through a name mapping or was recorded as
			// missing.
			if (assemblyPath.Length > 0)
			{
				comAssemblies.Add(new PackageAssemblyInfo(assemblyPath, true));
			}
		}

		if (comAssemblies.Count > 0)
		{
			AddAssembliesToTrustedPlatformAssemblyFileList(comAssemblies, null);
		}
	}

	/// <summary>
	/// Three paths. For a non-Core target, a name that maps to a Framework assembly with no folder
	/// is added to ReferencedAssemblies. For a Core target, a name that maps to a Core assembly is
	/// added the same way. Everything else runs a search chain: ignored names stop, then framework
	/// subfolders, hint path, user folders, built DLL or EXE, NuGet, and finally a missing record.
	/// </summary>
	private static void ResolveAssemblyReference(string projectFileContents, string hintPath, string referenceName, bool isComReference, string projectFolder, List<string> assemblyResolutionFolders, List<MissingReference> missingReferences, out string assemblyPath)
	{
		assemblyPath = "";
		string assemblyName = AssemblyNameParser.GetSimpleName(referenceName);
		string frameworkFolder = "";
		// The && short-circuits, so frameworkFolder is filled only for non-Core targets. A mapped
		// name that returns a non-empty folder fails this test and falls through to the search
		// chain, where that folder is used.
		if (!((ProjectState)ProjectStateProvider.Instance).TargetsDotNetCore && AssemblyMappings.TryMapToFrameworkAssembly(ref assemblyName, out frameworkFolder) && frameworkFolder.Length == 0)
		{
			// A name already listed needs nothing further; the method ends without a path.
			if (!((ProjectState)ProjectStateProvider.Instance).ReferencedAssemblies.Contains(assemblyName))
			{
				((ProjectState)ProjectStateProvider.Instance).ReferencedAssemblies.Add(assemblyName);
				return;
			}
		}
		else if (((ProjectState)ProjectStateProvider.Instance).TargetsDotNetCore && AssemblyMappings.TryMapToCoreAssembly(ref assemblyName))
		{
			if (!((ProjectState)ProjectStateProvider.Instance).ReferencedAssemblies.Contains(assemblyName))
			{
				((ProjectState)ProjectStateProvider.Instance).ReferencedAssemblies.Add(assemblyName);
				return;
			}
		}
		else
		{
			// Ignored names end the method without a missing record.
			if (AssemblyMappings.IsIgnoredAssembly(referenceName))
			{
				return;
			}

			// Each immediate subfolder of the mapped framework folder is checked for name.dll; the
			// first hit wins.
			if (frameworkFolder.Length > 0)
			{
				string[] frameworkSubFolders = Directory.GetDirectories(frameworkFolder);
				if (frameworkSubFolders != null && frameworkSubFolders.Length >= 1)
				{
					foreach (string frameworkSubFolder in frameworkSubFolders)
					{
						string frameworkAssembly = frameworkSubFolder + Path.DirectorySeparatorChar + assemblyName + ".dll";
						if (File.Exists(frameworkAssembly))
						{
							assemblyPath = frameworkAssembly;
							return;
						}
					}
				}
			}

			// Only hint paths ending in ".dll" are tried; one containing ".." is resolved against
			// the project folder first.
			if (hintPath.Length > 0 && TextSearch.EndsWithIgnoreCase(hintPath, ".dll"))
			{
				if (hintPath.Contains(".."))
				{
					hintPath = ProjectParsing.CombineRelativePath(projectFolder, hintPath);
				}
				if (File.Exists(hintPath))
				{
					assemblyPath = hintPath;
					return;
				}

				// When the hint path doesn't exist, a file with the same name anywhere under
				// bin\Debug is used instead.
				string debugFolder = projectFolder + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "Debug";
				var hintPathFile = new FileInfo(hintPath);
				if (ProjectParsing.FindFile(debugFolder, hintPathFile.Name, out string debugAssembly))
				{
					assemblyPath = debugAssembly;
					return;
				}
			}

			if (IsFullyQualifiedAssemblyName(referenceName))
			{
				// Assigned without returning, so the searches below still run and any of them that
				// finds a file replaces this path.
				assemblyPath = AssemblyMappings.GetFrameworkAssemblyPath(assemblyName);
			}

			string assemblyFileName;
			if (isComReference)
			{
				// COM references are looked for as their interop file: a reference "Foo" becomes
				// Interop.Foo.dll or Interop.Foo.exe.
				assemblyFileName = "Interop." + assemblyName;
			}
			else
			{
				assemblyFileName = assemblyName;
			}

			// Folders from the user file are tried in order, each checked for the DLL before the
			// EXE.
			if (assemblyResolutionFolders.Count > 0)
			{
				foreach (string resolutionFolder in assemblyResolutionFolders)
				{
					string dllPath = resolutionFolder + Path.DirectorySeparatorChar + assemblyFileName + ".dll";
					if (File.Exists(dllPath))
					{
						assemblyPath = dllPath;
						return;
					}

					string exePath = resolutionFolder + Path.DirectorySeparatorChar + assemblyFileName + ".exe";
					if (File.Exists(exePath))
					{
						assemblyPath = exePath;
						return;
					}
				}
			}

			if (FindNewestBuiltFile(projectFolder, assemblyFileName + ".dll", out string builtDll))
			{
				assemblyPath = builtDll;
				return;
			}

			if (FindNewestBuiltFile(projectFolder, assemblyFileName + ".exe", out string builtExe))
			{
				assemblyPath = builtExe;
				return;
			}

			// The simple name is the package id and the possibly prefixed name is the file name;
			// executables are accepted.
			if (ParseAssemblyVersionFromNuGet(projectFolder, assemblyName, assemblyFileName, true, out string nuGetAssembly))
			{
				assemblyPath = nuGetAssembly;
				return;
			}

			// COM and other assembly references both put the name in the first argument, with the
			// COM flag passed along.
			MissingReference.Record(missingReferences, assemblyName, "", isComReference);
		}
	}

	private static bool IsFullyQualifiedAssemblyName(string referenceName)
	{
		return (referenceName.Contains("Version") && referenceName.Contains("Culture") && referenceName.Contains("PublicKeyToken"));
	}

	/// <summary>
	/// First asks ConversionEnvironment for an assembly of the package in this project, accepting
	/// the answer only if the file exists. Then it falls back to the remembered resolution folder,
	/// trying name.dll and, when includeExecutables is set, name.exe.
	/// </summary>
	private static bool ParseAssemblyVersionFromNuGet(string projectFolder, string packageId, string assemblyName, bool includeExecutables, out string assemblyFilePath)
	{
		assemblyFilePath = "";

		string assemblyPath = ConversionEnvironment.FindAssemblyVersionFromNuGetPackage(projectFolder, packageId);
		if (assemblyPath.Length > 0 && File.Exists(assemblyPath))
		{
			assemblyFilePath = assemblyPath;
			return true;
		}

		// The remembered folder is used only when it is non-empty and still exists.
		string assemblyResolutionFolder = LastAssemblyResolutionFolder;
		if (assemblyResolutionFolder.Length > 0 && Directory.Exists(assemblyResolutionFolder))
		{
			string dllName = assemblyResolutionFolder + Path.DirectorySeparatorChar + assemblyName + ".dll";
			if (File.Exists(dllName))
			{
				assemblyFilePath = dllName;
				return true;
			}
			else if (includeExecutables)
			{
				string exeName = assemblyResolutionFolder + Path.DirectorySeparatorChar + assemblyName + ".exe";
				if (File.Exists(exeName))
				{
					assemblyFilePath = exeName;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Persisted through ElnoRio, so a folder chosen once is reused by later conversions; reads as
	/// empty until a value is set.
	/// </summary>
	public static string LastAssemblyResolutionFolder
	{
		get
		{
			return ElnoRio.GetSetting(LastAssemblyResolutionFolderKey, "");
		}
		set
		{
			ElnoRio.SetSetting(LastAssemblyResolutionFolderKey, value);
		}
	}

	/// <summary>
	/// Looks under obj first and then bin, keeping the file with the latest write time. Because
	/// IsNewerFile requires strictly newer, an obj copy wins a tie with a bin copy. An empty
	/// project folder always yields false.
	/// </summary>
	private static bool FindNewestBuiltFile(string projectFolder, string fileName, out string filePath)
	{
		filePath = "";

		if (projectFolder.Length > 0)
		{
			string newestFile = "";
			var sourcePackageBinFiles = new List<string>();
			ProjectParsing.FindFiles(projectFolder + Path.DirectorySeparatorChar + "obj", fileName, sourcePackageBinFiles, false);
			foreach (string file in sourcePackageBinFiles)
			{
				if (IsNewerFile(file, newestFile))
				{
					newestFile = file;
				}
			}

			var sourceFiles = new List<string>();
			ProjectParsing.FindFiles(projectFolder + Path.DirectorySeparatorChar + "bin", fileName, sourceFiles, false);
			foreach (string file in sourceFiles)
			{
				if (IsNewerFile(file, newestFile))
				{
					newestFile = file;
				}
			}

			if (newestFile.Length > 0)
			{
				filePath = newestFile;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A missing candidate is never newer; the first existing candidate is taken when nothing has
	/// been chosen yet.
	/// </summary>
	private static bool IsNewerFile(string candidateFile, string currentNewestFile)
	{
		if (File.Exists(candidateFile))
		{
			if (currentNewestFile.Length == 0)
			{
				return true;
			}
			else
			{
				// Use the most recently modified DLL first
				if (File.GetLastWriteTimeUtc(candidateFile) > File.GetLastWriteTimeUtc(currentNewestFile))
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Reads only the first ReferencePath element and splits its value on ';'. Each entry is
	/// trimmed of spaces and trailing slashes, so "C:\a\; C:\b" gives "C:\a" and "C:\b", and only
	/// existing, not yet listed folders are kept.
	/// </summary>
	private static void ParseUserFileReferencePaths(string userFilePath, List<string> assemblyResolutionFolders)
	{
		try
		{
			string userFileContents;
			ProjectParsing.ReadFileContents(userFilePath, out userFileContents);
			int referencePathIndex = TextSearch.IndexOfOrdinal(userFileContents, "<ReferencePath>");
			if (referencePathIndex > -1)
			{
				int referencePathEndIndex = TextSearch.IndexOfOrdinal(userFileContents, "</ReferencePath>", referencePathIndex);
				if (referencePathEndIndex > -1)
				{
					int startSubstringLocation = referencePathIndex + "<ReferencePath>".Length;
					string referencePaths = userFileContents.Substring(startSubstringLocation, referencePathEndIndex - startSubstringLocation).Trim();
					if (referencePaths.Length > 0)
					{
						// Parsing errors are swallowed, but folders added before the error stay in
						// the list.
						List<string> pathList = StringHelperFunction.SplitToList(referencePaths, ';', false);
						for (int path = 0; path < pathList.Count; path++)
						{
							string pathValue = pathList[path].Trim().TrimEnd('\\').TrimEnd('/');

							if (Directory.Exists(pathValue) && !assemblyResolutionFolders.Contains(pathValue))
							{
								assemblyResolutionFolders.Add(pathValue);
							}
						}
					}
				}
			}
		}
		catch
		{
			// Don't stop conversion if user file cannot be parsed
		}
	}

	/// <summary>
	/// Replaces each Import element whose Project value doesn't start with '$' with the contents of
	/// that file, when it exists. The search resumes just after the replaced position in the
	/// expanded text, so imports inside inlined files are expanded too. The loop stops early on
	/// cancellation.
	/// </summary>
	public static void ParseProjectFileProjects(string projectFolder, string projectFileContents, out string expandedProjectFileContents, List<string> sourceCodeFiles, List<string> sourceCodeRelativeFolders, out bool isLegacyProject)
	{
		expandedProjectFileContents = projectFileContents;
		int importTagIndex = -1;
		while ((importTagIndex = TextSearch.IndexOfIgnoreCase(expandedProjectFileContents, "<Import Project=", importTagIndex + 1)) > -1)
		{
			if (AppCore.IsCanceled)
			{
				break;
			}
			string projectToImport = ((ProjectState)ProjectStateProvider.Instance).GetAttributeValue(expandedProjectFileContents, "<Import Project", importTagIndex);
			if (!projectToImport.StartsWith('$'))
			{
				int endTagLocation;

				// The tag ends at a "/>" on the same line; otherwise at the next closing Import
				// tag. With no newline left, endLineLocation is -1, so the closing tag is used.
				int endLineLocation = expandedProjectFileContents.IndexOf('\n', importTagIndex);
				int nextEndingElementSingle = TextSearch.IndexOfOrdinal(expandedProjectFileContents, "/>", importTagIndex);
				if (nextEndingElementSingle > -1 && nextEndingElementSingle < endLineLocation)
				{
					endTagLocation = nextEndingElementSingle;
				}
				else
				{
					endTagLocation = TextSearch.IndexOfIgnoreCase(expandedProjectFileContents, "</Import>", importTagIndex);
				}

				if (endTagLocation > -1)
				{
					// The Project value is combined with the project folder; imports that don't
					// exist on disk stay in the text unchanged.
					string projectToImportFilePath = ProjectParsing.CombineRelativePath(projectFolder, projectToImport);

					if (File.Exists(projectToImportFilePath))
					{
						string projectToImportContents;
						ProjectParsing.ReadFileContents(projectToImportFilePath, out projectToImportContents);
						// The replaced span runs from the tag start to two characters past
						// endTagLocation.
						int nextLocation = endTagLocation + "/>".Length;
						expandedProjectFileContents = TextSearch.ReplaceSubstring(expandedProjectFileContents, importTagIndex, nextLocation - importTagIndex, projectToImportContents);
					}
				}
			}
		}

		((ProjectState)ProjectStateProvider.Instance).CheckForLegacyProject(projectFileContents, out isLegacyProject);

		// Legacy projects get no source file list; callers can show LegacyProjectMessage instead.
		if (isLegacyProject)
		{
			return;
		}

		// Includes are parsed from projectFileContents as passed in, the same text checked for
		// legacy format.
		ParseProjectFileIncludes(ref projectFileContents, projectFolder, sourceCodeFiles, sourceCodeRelativeFolders);
	}

	/// <summary>
	/// Normalizes Include spacing, then prepends a catch-all Compile line for SDK-style projects.
	/// Shared .projitems files are inlined by rewriting their relative Include paths and recursing.
	/// Every remaining Include of an element that can name files is expanded into paths, and
	/// existing files with the source extension are added with their project-relative folder.
	/// Designer files that pair with a form's .resx are recorded as form names instead.
	/// </summary>
	private static void ParseProjectFileIncludes(ref string projectFileContents, string projectFolder, List<string> sourceCodeFiles, List<string> sourceCodeRelativeFolders)
	{
		NormalizeAttributeSpacing(ref projectFileContents, "Include");

		if (((ProjectState)ProjectStateProvider.Instance).IsSdkStyleProject)
		{
			// SDK-style projects compile everything under the project folder implicitly; the
			// pattern "**\*.*" is expanded recursively below, minus excluded files. The finally
			// block removes the line again.
			projectFileContents = @"<Compile Include=""**\*.*"" />" + "\r\n" + projectFileContents;
		}

		try
		{
			int importIndex = -1;
			// Each `.projitems"` occurrence marks an import; the quoted value around it is the
			// shared project path.
			while ((importIndex = TextSearch.IndexOfOrdinal(projectFileContents, @".projitems""", importIndex + 1)) > -1)
			{
				int conditionTagEnd = projectFileContents.IndexOf('"', importIndex);
				// The character at importIndex is the period, so searching back finds the opening
				// quote: Project="Shared\Shared.projitems" yields Shared\Shared.projitems.
				int conditionTagStart = projectFileContents.LastIndexOf('"', importIndex);
				if (conditionTagStart == -1)
				{
					break;
				}

				string projectsToImport = projectFileContents.Substring(conditionTagStart + 1, conditionTagEnd - conditionTagStart - 1).Replace('\\', Path.DirectorySeparatorChar);
				string folderNamePrefix;
				string fullSourceFolder;
				string fileNamePattern;
				int directorySeparatorLocation = TextSearch.LastIndexOfDirectorySeparator(projectsToImport, -1);
				if (directorySeparatorLocation > -1)
				{
					folderNamePrefix = projectsToImport.Substring(0, directorySeparatorLocation);
					fileNamePattern = projectsToImport.Substring(directorySeparatorLocation + 1);
					fullSourceFolder = projectFolder + Path.DirectorySeparatorChar + folderNamePrefix;
				}
				else
				{
					folderNamePrefix = "";
					fileNamePattern = projectsToImport;
					fullSourceFolder = projectFolder;
				}

				if (fullSourceFolder.EndsWith(Path.DirectorySeparatorChar))
				{
					projectsToImport = fullSourceFolder + fileNamePattern;
				}
				else
				{
					projectsToImport = fullSourceFolder + Path.DirectorySeparatorChar + fileNamePattern;
				}

				// Normalizes ".." segments so File.Exists sees a plain full path.
				projectsToImport = Path.GetFullPath(projectsToImport);

				if (File.Exists(projectsToImport))
				{
					string projectsToImportContents;
					ProjectParsing.ReadFileContents(projectsToImport, out projectsToImportContents);

					NormalizeAttributeSpacing(ref projectsToImportContents, "Include");

					string projectToImportFolder;

					// The relative prefix ("Shared" in the example) when there is one, so
					// rewritten paths stay relative to the importing project; otherwise the
					// project folder itself.
					if (folderNamePrefix.Length > 0)
					{
						projectToImportFolder = folderNamePrefix;
					}
					else
					{
						projectToImportFolder = projectFolder;
					}

					int filePathIndex = -1;
					// Inserting text changes positions after the match only, so restarting at
					// filePathIndex + 1 still finds the next Include.
					while ((filePathIndex = TextSearch.IndexOfOrdinal(projectsToImportContents, "Include=\"", filePathIndex + 1)) > -1)
					{
						int actualFilePathIndex = filePathIndex + "Include=\"".Length;
						string filePath = projectsToImportContents[actualFilePathIndex..];
						// A leading $(MSBuildThisFileDirectory) is replaced by the shared folder;
						// other paths not starting with ".." or "$" get it prepended, so
						// Include="A.cs" becomes "Shared\A.cs".
						if (TextSearch.StartsWithOrdinal(filePath, @"$(MSBuildThisFileDirectory)"))
						{
							projectsToImportContents = projectsToImportContents.Remove(actualFilePathIndex, @"$(MSBuildThisFileDirectory)".Length);
							projectsToImportContents = projectsToImportContents.Insert(actualFilePathIndex, projectToImportFolder + Path.DirectorySeparatorChar);
						}
						else if (!TextSearch.StartsWithOrdinal(filePath, "..")
						&& !TextSearch.StartsWithOrdinal(filePath, "$"))
						{
							projectsToImportContents = projectsToImportContents.Insert(actualFilePathIndex, projectToImportFolder + Path.DirectorySeparatorChar);
						}
					}

					// Recurses with the importing project's folder, so the rewritten paths resolve
					// from there and nested .projitems imports are also followed.
					ParseProjectFileIncludes(ref projectsToImportContents, projectFolder, sourceCodeFiles, sourceCodeRelativeFolders);
				}
			}

			int includeValueIndex = -1;
			while ((includeValueIndex = TextSearch.IndexOfIgnoreCase(projectFileContents, "Include=", includeValueIndex + 1)) > -1)
			{
				// The word before Include= is the element name; the listed elements name
				// references, folders or other items rather than compiled files.
				string pastText = TagMatching.GetPrecedingWord(projectFileContents, includeValueIndex - 1);

				if (pastText != "Reference"
				&& pastText != "PackageReference"
				&& pastText != "Folder"
				&& pastText != "WebReferenceUrl"
				&& pastText != "Import"
				&& pastText != "AppDesigner"
				&& pastText != "BinFile"
				&& pastText != "ProjectReference"
				&& pastText != "BootstrapperPackage")
				{
					string allIncludes = ((ProjectState)ProjectStateProvider.Instance).GetAttributeValue(projectFileContents, "Include", includeValueIndex);
					if (!((ProjectState)ProjectStateProvider.Instance).IsRemovedItem(allIncludes))
					{
						// Decodes escaped ampersands, then treats the value as a ';' separated
						// list of paths or patterns.
						allIncludes = allIncludes.Replace("&amp;", "&");
						string[] allIncludesArray = allIncludes.Split(';');

						foreach (string oldSubInclude in allIncludesArray)
						{
							string include = oldSubInclude.Trim().Replace('\\', Path.DirectorySeparatorChar);
							if (TextSearch.StartsWithOrdinal(include, @"$(MSBuildThisFileDirectory)"))
							{
								include = include.Substring(@"$(MSBuildThisFileDirectory)".Length);
							}
							string includeFolder;
							string includePattern;
							// Splits at the last separator: "Models\**\*.cs" gives folder
							// projectFolder\Models\** and pattern *.cs.
							int directorySeparatorLocation = TextSearch.LastIndexOfDirectorySeparator(include, -1);
							var foundIncludeFiles = new List<string>();
							if (directorySeparatorLocation > -1)
							{
								string folderNamePrefix = include.Substring(0, directorySeparatorLocation);
								includePattern = include.Substring(directorySeparatorLocation + 1);
								includeFolder = projectFolder + Path.DirectorySeparatorChar + folderNamePrefix;
							}
							else
							{
								includePattern = include;
								includeFolder = projectFolder;
							}

							// A bare "*" would match only names without a period, so it is widened
							// to every file.
							if (includePattern == "*")
							{
								includePattern = @"*.*";
							}

							if (TextSearch.EndsWithOrdinal(includeFolder, @"\**")
							|| TextSearch.EndsWithOrdinal(includeFolder, "/**"))
							{
								ProjectParsing.FindFiles(includeFolder[..^@"\**".Length], includePattern, foundIncludeFiles, false);

								// Stepping i back after a removal keeps the next entry from being
								// skipped.
								for (int i = 0; i < foundIncludeFiles.Count; i++)
								{
									if (IsExcludedFile(foundIncludeFiles[i]))
									{
										foundIncludeFiles.RemoveAt(i);
										i--;
									}
								}
							}
							else if (TextSearch.EndsWithOrdinal(includeFolder, @"\*")
							|| TextSearch.EndsWithOrdinal(includeFolder, "/*"))
							{
								string[] allFoldersPaths = Directory.Exists(includeFolder[..^@"\*".Length]) ? Directory.GetDirectories(includeFolder[..^@"\*".Length]) : [];
								foreach (string includeFolderPath in allFoldersPaths)
								{
									string[] includeFiles = Directory.GetFiles(includeFolderPath, includePattern);
									foundIncludeFiles.AddRange(includeFiles);

									for (int i = 0; i < foundIncludeFiles.Count; i++)
									{
										if (IsExcludedFile(foundIncludeFiles[i]))
										{
											foundIncludeFiles.RemoveAt(i);
											i--;
										}
									}
								}
							}
							else if (includePattern.IndexOf('*') > -1)
							{
								// A wildcard only in the file name searches that single folder
								// without recursion; a missing folder gives nothing.
								string[] files = Directory.Exists(includeFolder) ? Directory.GetFiles(includeFolder, includePattern) : [];
								foundIncludeFiles.AddRange(files);

								for (int i = 0; i < foundIncludeFiles.Count; i++)
								{
									if (IsExcludedFile(foundIncludeFiles[i]))
									{
										foundIncludeFiles.RemoveAt(i);
										i--;
									}
								}
							}
							else
							{
								// A plain path is added without checking; nonexistent files are
								// dropped at the existence check below.
								string filePath;
								if (includeFolder.EndsWith(Path.DirectorySeparatorChar))
								{
									filePath = includeFolder + includePattern;
								}
								else
								{
									filePath = includeFolder + Path.DirectorySeparatorChar + includePattern;
								}
								foundIncludeFiles.Add(filePath);
							}

							for (int file = 0; file < foundIncludeFiles.Count; file++)
							{
								// Failures are swallowed per file, so one bad path doesn't stop
								// the others.
								try
								{
									string filePath = foundIncludeFiles[file];
									filePath = Path.GetFullPath(filePath);
									string projectPath;
									// Folder relative to the project without a trailing separator:
									// C:\P\Models\A.cs in project C:\P gives "Models".
									if (TextSearch.LastIndexOfDirectorySeparator(filePath, -1) > -1)
									{
										string projectFilePath = Path.GetDirectoryName(filePath);
										projectPath = ProjectParsing.GetRelativePath(projectFolder, projectFilePath).TrimEnd(Path.DirectorySeparatorChar);
									}
									else
									{
										projectPath = "";
									}

									// Folder names are swapped to match the target language's
									// convention, exact name, leading segment or inner segment in
									// that order: "My Project\Sub" becomes "Properties\Sub".
									// RenameMyProjectFolder is checked first.
									if (LanguageSettings.RenameMyProjectFolder)
									{
										if (projectPath == @"My Project")
										{
											projectPath = "Properties";
										}
										else if (TextSearch.StartsWithOrdinal(projectPath, @"My Project" + Path.DirectorySeparatorChar))
										{
											projectPath = projectPath.Replace(@"My Project" + Path.DirectorySeparatorChar, "Properties" + Path.DirectorySeparatorChar);
										}
										else
										{
											projectPath = projectPath.Replace(Path.DirectorySeparatorChar + @"My Project" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + "Properties" + Path.DirectorySeparatorChar);
										}
									}
									else if (LanguageSettings.RenamePropertiesFolder)
									{
										if (projectPath == "Properties")
										{
											projectPath = @"My Project";
										}
										else if (TextSearch.StartsWithOrdinal(projectPath, "Properties" + Path.DirectorySeparatorChar))
										{
											projectPath = projectPath.Replace("Properties" + Path.DirectorySeparatorChar, @"My Project" + Path.DirectorySeparatorChar);
										}
										else
										{
											projectPath = projectPath.Replace(Path.DirectorySeparatorChar + "Properties" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + @"My Project" + Path.DirectorySeparatorChar);
										}
									}

									// Only existing files with the language's source extension are
									// added, each path once.
									if (File.Exists(filePath))
									{
										string fileName = Path.GetFileName(filePath);
										if (TextSearch.EndsWithIgnoreCase(fileName, LanguageSettings.SourceFileExtension))
										{
											if (!sourceCodeFiles.Contains(filePath))
											{
												bool isDesignerFile = false;
												if (TextSearch.EndsWithIgnoreCase(filePath, ".Designer" + LanguageSettings.SourceFileExtension))
												{
													// "Form1.Designer" plus the extension yields form
													// name "Form1".
													string formFileName = Path.GetFileNameWithoutExtension(filePath);
													formFileName = formFileName[..^@".Designer".Length];
													// Counts as a form when the setting says so or the
													// name contains "Resource"; it also needs Form1.resx
													// beside it and must not lie under a Properties
													// folder.
													if (LanguageSettings.TreatDesignerFilesAsForms || TextSearch.ContainsOrdinal(formFileName, "Resource"))
													{
														string possibleResourceFile = Path.Combine(Path.GetDirectoryName(filePath), formFileName + ".resx");

														if (File.Exists(possibleResourceFile))
														{
															if (TextSearch.IndexOfIgnoreCase(possibleResourceFile, Path.DirectorySeparatorChar + "Properties" + Path.DirectorySeparatorChar) == -1)
															{
																((ProjectState)ProjectStateProvider.Instance).DesignerFormNames.Add(formFileName);
																isDesignerFile = true;
															}
														}
													}
												}

												// Designer files recorded as forms are left out of
												// the source list.
												if (!isDesignerFile)
												{
													sourceCodeFiles.Add(filePath);
													sourceCodeRelativeFolders.Add(projectPath);
												}
											}
										}
									}
								}
								catch
								{
								}
							}
						}
					}
				}
			}
		}
		finally
		{
			// Strips the catch-all line added at the start, so the caller's ref string no longer
			// carries it.
			if (((ProjectState)ProjectStateProvider.Instance).IsSdkStyleProject)
			{
				int includeTagAllIndex = TextSearch.IndexOfOrdinal(projectFileContents, @"<Compile Include=""**\*.*"" />" + "\r\n");
				if (includeTagAllIndex > -1)
				{
					projectFileContents = projectFileContents.Remove(includeTagAllIndex, (@"<Compile Include=""**\*.*"" />" + "\r\n").Length);
				}
			}
		}
	}

	/// <summary>
	/// Excludes files under bin, obj or .vs with either separator style, solution, project, config
	/// and user-state files by extension, and any item the project removes.
	/// </summary>
	private static bool IsExcludedFile(string filePath)
	{
		if (TextSearch.IndexOfIgnoreCase(filePath, @"\bin\") > -1
		|| TextSearch.IndexOfIgnoreCase(filePath, @"\obj\") > -1
		|| TextSearch.IndexOfIgnoreCase(filePath, @"\.vs\") > -1)
		{
			return true;
		}
		if (TextSearch.IndexOfIgnoreCase(filePath, "/bin/") > -1
		|| TextSearch.IndexOfIgnoreCase(filePath, "/obj/") > -1
		|| TextSearch.IndexOfIgnoreCase(filePath, "/.vs/") > -1)
		{
			return true;
		}
		if (TextSearch.EndsWithIgnoreCase(filePath, ".sln")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".csproj")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".vbproj")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".webinfo")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".config")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".projitems")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".shproj")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".suo")
		|| TextSearch.EndsWithIgnoreCase(filePath, ".user"))
		{
			return true;
		}

		if (((ProjectState)ProjectStateProvider.Instance).IsRemovedItem(filePath))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Collapses one space on either side of the '=' after the attribute name, so Include = "a.cs"
	/// becomes Include="a.cs" and the later searches for "Include=" match. Skipped unless the text
	/// contains '=' and the attribute name written with exactly that casing.
	/// </summary>
	private static void NormalizeAttributeSpacing(ref string contents, string attributeName)
	{
		if (contents.IndexOf('=') > -1 && TextSearch.IndexOfOrdinal(contents, attributeName) > -1)
		{
			contents = StringHelperFunction.ReplaceText(contents, attributeName + " = ", attributeName + "=", true, true);
			contents = StringHelperFunction.ReplaceText(contents, attributeName + " =", attributeName + "=", true, true);
			contents = StringHelperFunction.ReplaceText(contents, attributeName + "= ", attributeName + "=", true, true);
		}
	}
}
