namespace CSharpToPythonConsole;

/// <summary>
/// The console program: converts what its arguments name, or without arguments reads commands at the "> " prompt
/// (ConsoleCommon.ConsoleLoop) until "exit" or the end of its input.
/// </summary>
internal static class Program
{
	private const string SolutionExtension = ".sln";

	private static volatile bool conversionRunning;

	private static bool optionsLoaded;

	private static async Task<int> Main(string[] args)
	{
		ServiceHost._current = new ConsoleServiceHost();
		Console.CancelKeyPress += OnCancelKeyPress;
		AppCore.LastRunTicks = ElnoRio.GetLongSetting(SettingKeys.LastRun(), 0);
		try
		{
			if (!await ConsoleCommon.InitializeConsoleApp(args))
			{
				return 1;
			}

			optionsLoaded = true;

			ApplicationLicense.LoadLicense(out string rejectedCode);
			if (rejectedCode.Length > 0)
			{
				Console.WriteLine(ConsoleText.LicenseRejected(rejectedCode));
			}

			if (args.Length > 0)
			{
				return await PerformCommandLineConversion(args) ? 0 : 1;
			}

			await ConsoleCommon.ConsoleLoop();
			return 0;
		}
		finally
		{
			SaveSettings();
		}
	}

	/// <summary>
	/// Converts what the arguments name, in one of the forms of ConsoleText._mustAlwaysShowLog: a C# file with an
	/// optional target file or folder, a folder or a project with a target folder, or a project group of the
	/// options; each may end with an options file (.opt), which applies to this conversion only. A wrong argument
	/// gets its message and no conversion. Returns false when nothing was converted.
	/// </summary>
	public static async Task<bool> PerformCommandLineConversion(string[] args)
	{
		List<string> arguments = new List<string>(args);
		string optionsFilePath = "";
		if (arguments.Count > 1 && StringExtensions.EndsWithIgnoreCase(arguments[^1], ApplicationOptions.OptionsExtension))
		{
			optionsFilePath = FullPath(arguments[^1]);
			arguments.RemoveAt(arguments.Count - 1);
		}

		if (arguments.Count == 0 || arguments.Count > 2 || arguments.Exists(string.IsNullOrWhiteSpace))
		{
			Console.WriteLine(ConsoleText._mustAlwaysShowLog);
			return false;
		}

		bool optionsOfThisCommand = optionsFilePath.Length > 0 && !ConsoleCommon._importedOptions;
		if (optionsOfThisCommand)
		{
			ApplicationOptions.SaveTempOptions();
			if (!ApplicationOptions.ImportOptions(optionsFilePath))
			{
				ApplicationOptions.RestoreTempOptions();
				Console.WriteLine(ConsoleText.FileNotFound(optionsFilePath));
				return false;
			}
		}

		Dependency.Reset();
		conversionRunning = true;
		try
		{
			return await ConvertArguments(arguments[0], arguments.Count > 1 ? arguments[1] : "");
		}
		catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
		{
			Console.WriteLine(ConsoleText.ConversionStopped(exception.Message));
			return false;
		}
		finally
		{
			conversionRunning = false;
			if (optionsOfThisCommand)
			{
				ApplicationOptions.RestoreTempOptions();
			}
		}
	}

	private static async Task<bool> ConvertArguments(string source, string target)
	{
		if (StringExtensions.EndsWithIgnoreCase(source, ProductFileType.SourceCodeExtension))
		{
			return await ConvertFile(FullPath(source), target);
		}

		if (StringExtensions.EndsWithIgnoreCase(source, SolutionExtension))
		{
			Console.WriteLine(ConsoleText.SolutionNotConverted(source));
			return false;
		}

		bool isProject = StringExtensions.EndsWithIgnoreCase(source, ProductFileType.ProjectExtension);
		if (target.Length == 0 && (isProject || Directory.Exists(source)))
		{
			Console.WriteLine(ConsoleText.TargetFolderMissing(source));
			return false;
		}

		if (isProject)
		{
			return await ProjectConverter.ConvertProject(FullPath(source), FullPath(target), false);
		}

		if (target.Length > 0)
		{
			return await FolderConversion.ConvertFolder(FullPath(source), FullPath(target), false);
		}

		if (!ConverterOptions.ProjectGroupsContainsKey(source))
		{
			Console.WriteLine(ConsoleText.UnknownArgument(source));
			Console.WriteLine(ConsoleText._mustAlwaysShowLog);
			return false;
		}

		await ProjectConverter.ConvertProjectGroup(source);
		return !AppCore.IsCancelled;
	}

	/// <summary>Converts one C# file to a Python file: beside it, into a target folder, or to a target .py file.</summary>
	private static async Task<bool> ConvertFile(string sourcePath, string target)
	{
		if (!File.Exists(sourcePath))
		{
			Console.WriteLine(ConsoleText.FileNotFound(sourcePath));
			return false;
		}

		ApplicationConsoleCommon.ReadFile(sourcePath, out string code);
		StaticStuff.ConvertSnippetResult result = await StaticStuff.ConvertSnippetNonUI(code, Path.GetFileName(sourcePath));
		if (AppCore.IsCancelled)
		{
			Console.WriteLine(ConversionMessages.CancelledMessage);
			return false;
		}

		if (string.IsNullOrWhiteSpace(result._pythonConversionResult))
		{
			return false;
		}

		string targetPath = PythonFilePath(sourcePath, target);
		StaticStuff.SaveResultsToPythonFile(targetPath, result._pythonConversionResult);
		Console.WriteLine(ConsoleText.SavedTo(targetPath));
		return true;
	}

	private static string PythonFilePath(string sourcePath, string target)
	{
		string fileName = Path.GetFileNameWithoutExtension(sourcePath) + ProductFileType.TargetFileExtension;
		if (target.Length == 0)
		{
			return Path.Combine(Path.GetDirectoryName(sourcePath), fileName);
		}

		if (StringExtensions.EndsWithIgnoreCase(target, ProductFileType.TargetFileExtension))
		{
			return FullPath(target);
		}

		return Path.Combine(FullPath(target), fileName);
	}

	private static string FullPath(string path)
	{
		return Path.TrimEndingDirectorySeparator(Path.GetFullPath(path.Trim()));
	}

	/// <summary>
	/// Ctrl-C sets the cancel flag: a running conversion stops at its next file or step and the program goes on;
	/// at the prompt the program ends, its settings saved.
	/// </summary>
	private static void OnCancelKeyPress(object sender, ConsoleCancelEventArgs e)
	{
		AppCore.IsCancelled = true;
		if (conversionRunning)
		{
			e.Cancel = true;
			return;
		}

		SaveSettings();
	}

	/// <summary>
	/// Keeps the settings store and the options for the next run; options that an options file of the command line
	/// set stay out of the options file of the data folder (they were for this run only).
	/// </summary>
	private static void SaveSettings()
	{
		ElnoRio.SetLongSetting(SettingKeys.LastRun(), DateTime.Now.Ticks);
		ElnoRio.Save();
		if (optionsLoaded && !ConsoleCommon._importedOptions)
		{
			ApplicationOptions.SaveOptions();
		}
	}
}
