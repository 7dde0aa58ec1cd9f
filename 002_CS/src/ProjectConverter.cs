/*
 * Converts C# projects and project groups from the console. ConvertProject checks the project path
 * and the target folder, resets the cancel state and the counts, and hands the work to
 * ConvertProjectFiles. That method parses the project file, resolves its assembly references and
 * checks linked-file paths. It then runs a ConversionProcess on a worker thread and writes its
 * output together with the generated files. The counts are printed and recorded in the user
 * preferences, and ConvertProjectGroup runs ConvertProject for each project of a group in turn.
 */
namespace CSharpToPythonConsole;

using CSharpToPythonLogic;
using System.Text;
using static CSharpToPythonLogic.ConvertProject.Cinnamon;

internal static class ProjectConverter
{
	/// <summary>
	/// Returns true only when the whole project went through. Each early exit (empty or missing
	/// path, invalid target folder, legacy project, cancel, failed step) returns false, printing
	/// its reason where one is known.
	/// </summary>
	public static async Task<bool> ConvertProject(string projectFilePath, string targetFolder, bool partOfProjectGroup)
	{
		bool result = false;

		if (projectFilePath.Length == 0)
		{
			System.Console.WriteLine("No project was specified.");
			return result;
		}

		if (!File.Exists(projectFilePath))
		{
			System.Console.WriteLine("The " + LanguageSettings.SourceLanguageName + " project specified does not exist.");
			return result;
		}

		var projectFile = new FileInfo(projectFilePath);
		string projectFolder = projectFile.DirectoryName;
		if (!ProjectParsing.IsValidTargetFolder(targetFolder, projectFolder, out string targetFolderErrorMessage))
		{
			System.Console.WriteLine(targetFolderErrorMessage);
			return result;
		}

		ConversionCancellation.Reset();
		ConversionCounts.ResetCounts();

		var addFileResults = await ConvertProjectFiles(projectFolder, projectFilePath, targetFolder, partOfProjectGroup);

		// A legacy project is detected while the project file is parsed, before any file is
		// converted, and it gets its own message.
		if (addFileResults.IsLegacyProject)
		{
			System.Console.WriteLine(LegacyProjectMessage);
			return result;
		}

		// Cancel is checked before Succeeded, so a cancelled run ends here without printing the
		// summary.
		if (AppCore.IsCanceled)
		{
			return result;
		}

		if (!addFileResults.Succeeded)
		{
			return result;
		}

		// The separator is printed only when progress lines are shown, to set the summary apart
		// from them.
		if (AppCore.ShowProgress)
		{
			System.Console.WriteLine(ConsoleMessages.Separator);
		}
		System.Console.WriteLine(ConversionCounts.Summary);

		int fileCount = 0;
		int lineCount = 0;
		int errorCount = 0;
		// GetCounts fills the three locals by reference. They are set to 0 first because a ref
		// argument must be assigned before the call.
		ConversionCounts.GetCounts(ref fileCount, ref lineCount, ref errorCount);

		ElnoRio.WriteCountsToUserPreferences(projectFilePath, targetFolder, fileCount, lineCount, errorCount);

		return true;
	}

	/// <summary>
	/// Runs the steps in order, each needing the one before it. Parsing fills sourceCodeFiles and
	/// sourceCodeRelativeFolders side by side, with the same index for each file, and both the
	/// folder check and the conversion read them. Succeeded is set only after every step, and also
	/// when no code files were found.
	/// </summary>
	private static async Task<ProjectConversionResult> ConvertProjectFiles(string projectFolder, string projectFilePath, string targetFolder, bool partOfProjectGroup)
	{
		var result = new ProjectConversionResult();

		ConversionCancellation.Reset();

		((ProjectState)ProjectStateProvider.Instance).ClearProjectState(projectFilePath);

		var sourceCodeFiles = new List<string>();
		var sourceCodeRelativeFolders = new List<string>();

		ProjectParsing.ReadFileContents(projectFilePath, out string projectFileContents, out Encoding fileEncoding);

		ParseProjectFileProjects(projectFolder, projectFileContents, out string newProjectFileContents, sourceCodeFiles, sourceCodeRelativeFolders, out result.IsLegacyProject);

		if (result.IsLegacyProject)
		{
			return result;
		}

		// The user file sits beside the project file, for example App.csproj.user, and is passed
		// to the reference search with the parsed contents.
		string projectUserFileFullName = projectFilePath + ".user";

		bool successfullyFindAllAssemblies = await FindAssemblyReferences(projectFolder, newProjectFileContents, projectUserFileFullName, partOfProjectGroup, projectFilePath);

		if (!successfullyFindAllAssemblies)
		{
			return result;
		}

		bool sourceAndTargetFoldersAreValid = await AreSourceAndTargetFoldersValid(targetFolder, sourceCodeFiles, projectFolder, sourceCodeRelativeFolders);

		if (!sourceAndTargetFoldersAreValid)
		{
			return result;
		}

		try
		{
			// Compile removals are loaded only for SDK-style projects, and they are read from the
			// contents as read from disk rather than from newProjectFileContents.
			if (((ProjectState)ProjectStateProvider.Instance).IsSdkStyleProject)
			{
				CompileRemovals.Load(projectFileContents);
			}

			if (sourceCodeFiles.Count > 0)
			{
				var conversionLogic = new ConversionProcess(sourceCodeFiles, projectFolder, targetFolder, sourceCodeRelativeFolders, false);

				conversionLogic.SetProgress(new Progress<string>(ConsoleCommon.SetPass));

				// The conversion runs on a thread-pool thread, and its progress strings reach
				// ConsoleCommon.SetPass through the Progress object.
				await Task.Run(conversionLogic.ConvertAsync);

				if (AppCore.IsCanceled)
				{
					return result;
				}

				// FileCopies and the converted-file count share one list, so the count is read
				// before the generated files are added to it; otherwise it would include them.
				result.ConvertedFileCount = conversionLogic.ConvertedFileCount;

				foreach (var copyDirectory in GeneratedFiles.Files)
				{
					// Each generated file is written with the configured byte-order-mark choice,
					// at its relative path under the target folder.
					conversionLogic.FileCopies.Add(new ConversionFileCopy(copyDirectory.Contents, new UTF8Encoding(ElnoRio.IncludeUtf8Bom), Path.Combine(targetFolder, copyDirectory.RelativePath)));
				}

				FolderConversion.WriteOutputFiles(conversionLogic);
			}
			else
			{
				System.Console.WriteLine("No " + LanguageSettings.SourceFileExtension + " code files were found for the project (" + Path.GetFileName(projectFilePath) + ").");
			}

			// Non-code files are copied even when the project had no code files, because this step
			// sits outside that check.
			if (global::Options.Conversion.CopyNonCodeFiles)
			{
				ProjectParsing.CopyOtherProjectFiles(projectFolder, targetFolder, sourceCodeFiles);
			}
		}
		finally
		{
			((ProjectState)ProjectStateProvider.Instance).EndProjectConversion();
		}

		result.Succeeded = true;

		return result;
	}

	/// <summary>
	/// Projects convert one after another. A failed project does not stop the group, but a cancel
	/// does. A null project list returns with no message, while an empty one is reported.
	/// </summary>
	public static async Task ConvertProjectGroup(string projectGroupFilePath)
	{
		var projectPaths = ProjectGroupParser.GetProjects(projectGroupFilePath);

		if (projectPaths is null)
		{
			return;
		}

		int numberOfProjects = projectPaths.Count;

		if (numberOfProjects == 0)
		{
			System.Console.WriteLine("The project group " + projectGroupFilePath + " has no projects.");
			return;
		}

		for (int project = 0; project < numberOfProjects; project++)
		{
			string projectFilePath = projectPaths[project].ProjectFilePath;
			string targetFolder = projectPaths[project].TargetFolder;

			await ConvertProject(projectFilePath, targetFolder, true);

			if (AppCore.IsCanceled)
			{
				return;
			}

			if (AppCore.ShowProgress)
			{
				System.Console.WriteLine(ConsoleMessages.Separator);
			}
		}

		System.Console.WriteLine("The conversion of the project group " + projectGroupFilePath + " is complete.");
	}

	/// <summary>
	/// This check only applies to linked files, whose relative folder climbs out of the project
	/// with "..". For them the target path must have at least as many levels as the climb, and it
	/// must share no path with the project folder.
	/// </summary>
	public static async Task<bool> AreSourceAndTargetFoldersValid(string targetFolder, List<string> sourceCodeFiles, string projectFolder, List<string> sourceCodeRelativeFolders)
	{
		int sourceFilesFolderLevel;
		// The levels are the separators in the path: "C:\Out\Py" splits into 3 parts, which is
		// level 2. A file in "..\..\Shared" climbs 2 and passes, while one climbing 3 fails.
		// Forward slashes are used whenever any appear.
		if (targetFolder.IndexOf('/') > -1)
		{
			sourceFilesFolderLevel = targetFolder.Split('/').Length - 1;
		}
		else
		{
			sourceFilesFolderLevel = targetFolder.Split('\\').Length - 1;
		}

		for (int file = 0; file < sourceCodeFiles.Count; file++)
		{
			int collisionFolderLevel = StringHelperFunction.CountOccurrences(sourceCodeRelativeFolders[file], "..");
			if (collisionFolderLevel > 0)
			{
				if (collisionFolderLevel > sourceFilesFolderLevel)
				{
					System.Console.WriteLine("The target path must be deep enough to contain the relative paths of the converted files (original file: " + sourceCodeFiles[file] + ").");
					return false;
				}

				if (ProjectParsing.HavePathInCommon(projectFolder, targetFolder))
				{
					System.Console.WriteLine("The target folder cannot have any path in common with the source project folder when the source project has linked files.");
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Filled in by ConvertProjectFiles. Its fields start as false and 0, so any early return
	/// reports a failed, non-legacy project.
	/// </summary>
	internal class ProjectConversionResult
	{
		public bool Succeeded;
		public int ConvertedFileCount;
		public bool IsLegacyProject;
	}
}
