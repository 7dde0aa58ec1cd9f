/*
 * Converts C# to Python for the console front end, for a batch of files and for a single code
 * snippet, and runs the interactive command loop. ConversionProcess maps each source path to an
 * output path when it is built. Its PerformConversion then passes every file's text through phase
 * 1, phases 2 to 5, module extraction and two cleaning passes, and stores the final text in
 * _convertResults. ConversionParams runs a similar pipeline on one snippet string, and
 * StaticStuff.ConvertSnippetNonUI prepares the scripts and runs it on a worker thread.
 * ConsoleCommon sets up application state and options, then reads commands and turns anything
 * other than help, version or exit into arguments for a new conversion. Static flags such as
 * AppState._protectTempFiles and AppCore._cancelActions are set and polled throughout.
 */
using CSharpToPythonLogic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace CSharpToPythonConsole;

internal sealed partial class ConversionProcess {

	/// <summary>
	/// PerformConversion calls Report on this without a null check, so _SetProgress must be called
	/// before PerformConversion.
	/// </summary>
	private IProgress<string>? _progress;

	/// <summary>
	/// Running total of the issue counts that PerformPhase1 returns, summed across every file in
	/// the batch.
	/// </summary>
	public int _noOptionaConvertedByAIIssues { get; private set; } = 0;

	/// <summary>
	/// Starts with one entry per input path, in input order. PerformConversion may later remove
	/// files left with no content and append extracted module files, and its finally block cleans
	/// the backup file of each entry still listed.
	/// </summary>
	private readonly List<TargetLanguageSourceFileInfoConsole> _cSharpFilesInfo = new List<TargetLanguageSourceFileInfoConsole>();

	/// <summary>
	/// Filled only by the last step of PerformConversion, so a cancelled run leaves it empty or
	/// holding only the files finished before the cancel.
	/// </summary>
	public List<ConversionLogicResultConsole> _convertResults { get; } = new List<ConversionLogicResultConsole>();

	/// <summary>
	/// _filePaths and _pathAdditions are read by the same index, so when _sameFolder is false
	/// _pathAdditions needs at least as many entries. Each path is taken to end in the C#
	/// extension, because that many characters are cut from its end without a check.
	/// </summary>
	public ConversionProcess(IReadOnlyList<string> _filePaths, string _csharpSourceFilesFolderPath, string _pythonOutputFilesFolderPath, IReadOnlyList<string> _pathAdditions, bool _sameFolder) {
		for (int i = 0; i < _filePaths.Count; i++) {
			string pythonOutputFilePath;

			if (_sameFolder) {
				// In same-folder mode the source folder text inside the full path is swapped for
				// the output folder, which keeps the file's subfolders below the output root.
				pythonOutputFilePath = StringTools.GetCaseInsensitiveReplacement(_filePaths[i], _csharpSourceFilesFolderPath, _pythonOutputFilesFolderPath, false, true);

				// simply remove the .cs added to the end of the file name from the filename
				pythonOutputFilePath = pythonOutputFilePath.Substring(0, pythonOutputFilePath.Length - FileExtensions._csharpFilenameExtension.Length) + FileExtensions._pythonFilenameExtension;
			}
			else {
				// In this mode only the file name is kept, and the folder comes from the output
				// root plus the optional _pathAdditions entry.
				string fileName = Path.GetFileName(_filePaths[i]);

				// simply remove the .cs added to the end of the file name from the filename
				string newPythonFilename = fileName.Substring(0, fileName.Length - FileExtensions._csharpFilenameExtension.Length) + FileExtensions._pythonFilenameExtension;

				// A null or empty addition puts the file directly in the output root.
				if (_pathAdditions[i] == null || _pathAdditions[i].Length == 0) {
					pythonOutputFilePath = _pythonOutputFilesFolderPath + Path.DirectorySeparatorChar + newPythonFilename;
				}
				else {
					string pythonOutputPathWithSubfolder = _pythonOutputFilesFolderPath + Path.DirectorySeparatorChar + _pathAdditions[i];

					// The subfolder is created here, at construction, before any conversion runs,
					// so it exists even if the run is later cancelled.
					if (!Directory.Exists(pythonOutputPathWithSubfolder))
						Directory.CreateDirectory(pythonOutputPathWithSubfolder);

					pythonOutputFilePath = pythonOutputPathWithSubfolder + Path.DirectorySeparatorChar + newPythonFilename;
				}
			}

			_cSharpFilesInfo.Add(new TargetLanguageSourceFileInfoConsole(_filePaths[i], pythonOutputFilePath));
		}
	}

	public void _SetProgress(IProgress<string> _p) { _progress = _p; }

	/// <summary>
	/// Each step reports a numbered progress line and then loops over every file, so a phase
	/// finishes for all files before the next phase starts. A cancel found at the top of any
	/// iteration returns at once and skips the later steps, but the finally block still resets the
	/// flags and removes the backups.
	/// </summary>
	public async Task PerformConversion() {
		// Held true for the whole run and cleared in the finally block, whatever way the method
		// exits.
		AppState._protectTempFiles = true;
		try {
			int step = 0;

			#region start our structures

			step++;
			_progress.Report(ConsoleText.StepText(step));

			foreach (TargetLanguageSourceFileInfoConsole sourceWithTempPath in _cSharpFilesInfo) {
				if (AppCore._cancelActions) return;

				// Publishes the name of the file being worked on in shared state. The finally
				// block resets it to null.
				AppState._tempFilesUserFilename = sourceWithTempPath._filenameWithExtension;

				//** Phase 1

				int noOptionalConvertedByAIIssues;
				// The phase 1 output, after the identifier and comment fixes, replaces the entry's
				// text and is the input to the phases that follow.
				string pythonConversionProcessLogic = ConversionLogic.PerformPhase1(sourceWithTempPath._pythonConversionResult, out noOptionalConvertedByAIIssues, false, false, sourceWithTempPath._conversionSourceName, false);

				_noOptionaConvertedByAIIssues += noOptionalConvertedByAIIssues;

				pythonConversionProcessLogic = ConversionLogic.Phase1IdentifierAndCommentsFixesAndImprovementsOnly(pythonConversionProcessLogic);

				sourceWithTempPath._SetPythonConversionResult(pythonConversionProcessLogic);
			}

			#endregion

			#region phases 2 - 5 scripts

			//** Phase 2

			step++;
			_progress.Report(ConsoleText.StepText(step));

			foreach (TargetLanguageSourceFileInfoConsole pythonLogicFileInfo in _cSharpFilesInfo) {
				if (AppCore._cancelActions) return;

				AppState._tempFilesUserFilename = pythonLogicFileInfo._filenameWithExtension;

				BussPhases.Run(pythonLogicFileInfo._pythonConversionResult, BussPhase.Phase2, false, pythonLogicFileInfo._conversionTargetName);
			}

			//** Phase 3

			step++;
			_progress.Report(ConsoleText.StepText(step));

			foreach (TargetLanguageSourceFileInfoConsole pythonLogicFileInfo in _cSharpFilesInfo) {
				if (AppCore._cancelActions) return;

				AppState._tempFilesUserFilename = pythonLogicFileInfo._filenameWithExtension;

				BussPhases.Run(pythonLogicFileInfo._pythonConversionResult, BussPhase.Phase3, false, pythonLogicFileInfo._conversionTargetName);
			}

			//** Phase 4

			step++;
			_progress.Report(ConsoleText.StepText(step));

			foreach (TargetLanguageSourceFileInfoConsole pythonLogicFileInfo in _cSharpFilesInfo) {
				if (AppCore._cancelActions) return;

				AppState._tempFilesUserFilename = pythonLogicFileInfo._filenameWithExtension;

				BussPhases.Run(pythonLogicFileInfo._pythonConversionResult, BussPhase.Phase4, false, pythonLogicFileInfo._conversionTargetName);
			}

			//** Phase 5

			step++;
			_progress.Report(ConsoleText.StepText(step));

			foreach (TargetLanguageSourceFileInfoConsole pythonLogicFileInfo in _cSharpFilesInfo) {
				if (AppCore._cancelActions) return;

				AppState._tempFilesUserFilename = pythonLogicFileInfo._filenameWithExtension;

				BussPhases.Run(pythonLogicFileInfo._pythonConversionResult, BussPhase.Phase5, false, pythonLogicFileInfo._conversionTargetName);
			}

			#endregion

			#region fix module imports

			// Keyed by module name. CleanModules adds to it for every file, so modules found in
			// different files collect in one dictionary.
			Dictionary<string, ModuleEliminationResult> _moduleUsingsToEliminate = new Dictionary<string, ModuleEliminationResult>();

			bool modulesExtracted = false;

			List<TargetLanguageSourceFileInfoConsole> filesToRemove = new List<TargetLanguageSourceFileInfoConsole>();

			// Both flags are passed by ref, so CleanModules reports for each file whether it
			// extracted a module and whether no defined content remains.
			bool moduleExtractedFromFile = false;
			bool hasNoDefinedContent = false;
			// Passed by ref into every BuildModuleCode call, so a folder or encoding set for one
			// module carries into the next.
			string moduleFolder = null;
			Encoding moduleEncoding = null;

			//** Fix Modules

			foreach (TargetLanguageSourceFileInfoConsole sourceWithTempPath in _cSharpFilesInfo) {
				string pythonCode = sourceWithTempPath._pythonConversionResult;

				ModuleCleaner.CleanModules(ref pythonCode, Path.GetDirectoryName(sourceWithTempPath._filePath), sourceWithTempPath._filenameNoExtension, _moduleUsingsToEliminate, ref moduleExtractedFromFile, ref hasNoDefinedContent);

				// Checked after CleanModules, so a cancel skips storing that file's cleaned text.
				if (AppCore._cancelActions) return;

				sourceWithTempPath._SetPythonConversionResult(pythonCode);

				if (moduleExtractedFromFile) {
					modulesExtracted = true;
				}

				if (hasNoDefinedContent) {
					filesToRemove.Add(sourceWithTempPath);
				}
			}

			// Files are removed and module files added only when at least one module was
			// extracted. Otherwise filesToRemove is ignored and those files stay in the batch.
			if (modulesExtracted) {
				foreach (TargetLanguageSourceFileInfoConsole fileToRemove in filesToRemove) {
					// The backup is cleaned before the entry leaves the list, because the finally
					// block only cleans entries that are still listed.
					fileToRemove._CleanBackupFile();
					_cSharpFilesInfo.Remove(fileToRemove);
				}

				foreach (string moduleName in _moduleUsingsToEliminate.Keys) {
					string moduleCode = _moduleUsingsToEliminate[moduleName].BuildModuleCode(moduleName, ref moduleFolder, ref moduleEncoding);

					string moduleFilename = moduleName + FileExtensions._pythonFilenameExtension;
					// An empty folder yields the bare file name.
					string moduleFilePath = moduleFolder.Length <= 0 ? moduleFilename : moduleFolder + Path.DirectorySeparatorChar + moduleFilename;

					int duplicateCount = 0;
					// Name clashes are checked only against paths already in _cSharpFilesInfo, not
					// against the disk. For example, if "utils" plus the Python extension is
					// taken, the first pass sets duplicateCount to 1 and tries "utils - 2", then
					// "utils - 3", and so on.
					while (DoesPathExist(moduleFilePath)) {
						duplicateCount++;
						moduleFilename = moduleName + " - " + (duplicateCount + 1).ToString() + FileExtensions._pythonFilenameExtension;
						moduleFilePath = moduleFolder.Length <= 0 ? moduleFilename : moduleFolder + Path.DirectorySeparatorChar + moduleFilename;
					}

					// The same path serves as both source and output, since the module has no C#
					// source file.
					TargetLanguageSourceFileInfoConsole moduleFileInfo = new TargetLanguageSourceFileInfoConsole(moduleFilePath, moduleFilePath);
					moduleFileInfo._SetEncoding(moduleEncoding);
					moduleFileInfo._SetPythonConversionResult(moduleCode);
					_cSharpFilesInfo.Add(moduleFileInfo);
				}
			}

			// Both collections are cleared so module and import data do not carry over into a
			// later run.
			_moduleUsingsToEliminate.Clear();
			ImportStatements.SafeClearLists();

			#endregion

			//** Clean

			step++;
			_progress.Report(ConsoleText.StepText(step));

			foreach (TargetLanguageSourceFileInfoConsole sourceWithTempPath in _cSharpFilesInfo) {
				if (AppCore._cancelActions) return;

				AppState._tempFilesUserFilename = sourceWithTempPath._filenameWithExtension;

				// Awaits a short asynchronous pause for each file, which lets the method yield
				// between files.
				await Task.Delay(5); // 5 milliseconds

				string pythonCode = LogicCleaner.Run(sourceWithTempPath._pythonConversionResult, false, false, false, sourceWithTempPath._conversionTargetName);

				sourceWithTempPath._SetPythonConversionResult(pythonCode);
			}

			step++;
			_progress.Report(ConsoleText.StepText(step));

			foreach (TargetLanguageSourceFileInfoConsole item in _cSharpFilesInfo) {
				if (AppCore._cancelActions) return;

				AppState._tempFilesUserFilename = item._filenameWithExtension;

				// Leading line breaks are trimmed, and results are added in list order, including
				// any appended module files.
				string cleanResult = SnippetCleaner.Run(item._pythonConversionResult, item._conversionTargetName, false).TrimStart('\n', '\r');

				// Save results
				_convertResults.Add(new ConversionLogicResultConsole(cleanResult, item._filenameNoExtension, item._filePath));
			}
		}
		finally {
			AppState._protectTempFiles = false;
			AppState._tempFilesUserFilename = null;

			// Clean up temp files.
			foreach (TargetLanguageSourceFileInfoConsole unsavedPythonFileInfo in _cSharpFilesInfo) {
				// Runs on completion, cancellation or an exception, and covers the appended module
				// entries too.
				unsavedPythonFileInfo._CleanBackupFile();
			}
		}
	}

	/// <summary>
	/// Uses exact, case-sensitive string equality on _filePath.
	/// </summary>
	private bool DoesPathExist(string _path) {
		foreach (TargetLanguageSourceFileInfoConsole item in _cSharpFilesInfo) {
			if (item._filePath == _path) {
				return true;
			}
		}

		return false;
	}
}

/// <summary>
/// Holds one C# snippet and its converted Python text, which stays empty until PerformConversion
/// finishes without a cancel.
/// </summary>
internal sealed class ConversionParams {
	private readonly bool _declareVariablesIntelligently;

	private readonly string _nameSpaceCode;

	public string _csharpCodeToConvert { get; private set; } = "";

	public string _pythonConversionResult { get; private set; } = "";

	/// <summary>
	/// _p is the C# code, _p01 sets _declareVariablesIntelligently, and _p02 is the namespace code
	/// passed to every stage.
	/// </summary>
	public ConversionParams(string _p, bool _p01, string _p02) {
		_csharpCodeToConvert = _p;
		_declareVariablesIntelligently = _p01;
		_nameSpaceCode = _p02;
	}

	/// <summary>
	/// Unlike the batch path, this computes whether the text is a loose snippet and passes that to
	/// every phase and the cleaner. It then adds the collected imports at the end. A cancel after
	/// any stage leaves _pythonConversionResult as "".
	/// </summary>
	public void PerformConversion() {
		AppState._protectTempFiles = true;
		try {
			int noOptionalConvertedByAIIssues;
			string pythonConversionResult;
			pythonConversionResult = ConversionLogic.PerformPhase1(_csharpCodeToConvert, out noOptionalConvertedByAIIssues, true, _declareVariablesIntelligently, _nameSpaceCode, false);

			// An empty phase 1 result ends the conversion early, with no output.
			if (AppCore._cancelActions || pythonConversionResult.Length == 0) return;

			pythonConversionResult = ConversionLogic.Phase1IdentifierAndCommentsFixesAndImprovementsOnly(pythonConversionResult);

			bool isLooseSnippet = BussPhases.IsLooseSnippet(pythonConversionResult);

			BussPhases.Run(pythonConversionResult, BussPhase.Phase2, isLooseSnippet, _nameSpaceCode);
			if (AppCore._cancelActions) return;
			BussPhases.Run(pythonConversionResult, BussPhase.Phase3, isLooseSnippet, _nameSpaceCode);
			if (AppCore._cancelActions) return;
			BussPhases.Run(pythonConversionResult, BussPhase.Phase4, isLooseSnippet, _nameSpaceCode);
			if (AppCore._cancelActions) return;
			BussPhases.Run(pythonConversionResult, BussPhase.Phase5, isLooseSnippet, _nameSpaceCode);
			if (AppCore._cancelActions) return;

			//** Clean

			pythonConversionResult = LogicCleaner.Run(pythonConversionResult, false, false, isLooseSnippet, _nameSpaceCode);
			if (AppCore._cancelActions) return;

			//** Clean snippet lines

			string cleanedSnippet = SnippetCleaner.Run(pythonConversionResult, _nameSpaceCode, _declareVariablesIntelligently);
			if (AppCore._cancelActions) return;

			// Passed by ref so the collected import lines are written into cleanedSnippet itself.
			ImportStatements.AddCollectedImports(ref cleanedSnippet);

			_pythonConversionResult = cleanedSnippet;
		}
		finally {
			AppState._protectTempFiles = false;
		}
	}
}

internal static class StaticStuff {
	/// <summary>
	/// Points the write guard at the target file's folder before writing. Trimmed content that
	/// contains any CRLF is written as is. Otherwise each LF becomes CRLF, so "a\nb\n" is written
	/// as "a\r\nb". The UTF-8 byte order mark follows EncodingSettings._writeUtf8Bom.
	/// </summary>
	public static void SaveResultsToPythonFile(string filePath, string content) {
		FileWriteGuard._safeToWriteFilePath = System.IO.Path.GetDirectoryName(filePath);

		if (content.Contains("\r\n")) {
			FileIO.WriteAllText(filePath, content.Trim(), new UTF8Encoding(EncodingSettings._writeUtf8Bom));
			return;
		}

		FileIO.WriteAllText(filePath, content.Trim().Replace("\n", "\r\n"), new UTF8Encoding(EncodingSettings._writeUtf8Bom));
	}

	/// <summary>
	/// Asks the script manager which scripts are needed, and copies them into place only when it
	/// reports that some are. ServiceHost._current must be a ConsoleServiceHost, or the cast
	/// throws.
	/// </summary>
	public static async Task SituatePythonScriptFilesIntoTempFolder() {
		((ConsoleServiceHost)ServiceHost._current)._scriptManager.GetConversionScriptsNeeded();
		if (((ConsoleServiceHost)ServiceHost._current)._scriptManager._scriptsNeeded) {
			await ((ConsoleServiceHost)ServiceHost._current)._scriptManager.SituateScriptsAsync();
			if (ConversionScripts._scriptsNeededForConversionsMessage.Length > 0) {
				Console.WriteLine(ConversionScripts._scriptsNeededForConversionsMessage);
			}
		}
	}

	/// <summary>
	/// The inner finally always resets the UI-folder flag. The outer finally awaits
	/// FinishSnippetToPython on every exit, including a compiler-check failure and a cancel, so a
	/// cancelled run still prints the no-results line.
	/// </summary>
	public static async Task<ConvertSnippetResult> ConvertSnippetNonUI(string cSharpSourceCode, string nameSpaceCode, bool declareVariablesIntelligently = false) {
		ConvertSnippetResult convertSnippetResult = new ConvertSnippetResult();

		try {
			AppState._protectAssociatedUIFolder = true;
			try {
				ConversionState.SafeClearLists();

				// The failure message goes into the result field, so FinishSnippetToPython treats
				// it as conversion text.
				if (CompilerCheck._checkFailed) {
					convertSnippetResult._pythonConversionResult = ViewAboutWindows.FailMessage();
					return convertSnippetResult;
				}

				ConversionParams conversionLogic = new ConversionParams(cSharpSourceCode, false, nameSpaceCode);

				await SituatePythonScriptFilesIntoTempFolder();

				// Run the conversion now that files exist where they should
				await Task.Run(conversionLogic.PerformConversion);

				if (AppCore._cancelActions) {
					return convertSnippetResult;
				}

				convertSnippetResult._pythonConversionResult = conversionLogic._pythonConversionResult;
			}
			finally {
				AppState._protectAssociatedUIFolder = false;
			}

			return convertSnippetResult;
		}
		finally {
			await FinishSnippetToPython(convertSnippetResult);
		}
	}

	/// <summary>
	/// Only prints to the console and writes no file: first any generation message, then the
	/// no-results line for a null or blank result, or else the save-as message.
	/// </summary>
	private static async Task FinishSnippetToPython(ConvertSnippetResult convertSnippetResult) {
		if (convertSnippetResult._cscriptGenerationMessage.Length > 0) {
			Console.WriteLine(convertSnippetResult._cscriptGenerationMessage);
		}

		if (string.IsNullOrWhiteSpace(convertSnippetResult._pythonConversionResult)) {
			Console.WriteLine("There are no conversion results to save at this time.");
			return;
		}

		Console.WriteLine(ConversionMessages._conversionSaveAsMessage);
	}

	internal class ConvertSnippetResult {
		public string _pythonConversionResult = "";
		public string _cscriptGenerationMessage = "";
	}
}

internal static class ConsoleCommon {

	/// <summary>
	/// Set true once the last argument names an .opt file. No shown code resets it.
	/// </summary>
	public static bool _importedOptions { get; private set; }

	public static void SetPass(string _p0) {
		Console.WriteLine(_p0 + "...");
	}

	/// <summary>
	/// Runs in order: the package and version services, the compiler check, the rate-limit check,
	/// then encodings, scripts and options, and last the arguments. Any failure prints its reason
	/// and returns false. Only the last argument is examined, and only when there are at least two.
	/// </summary>
	public static async Task<bool> InitializeConsoleApp(string[] _p0) {
		Logger.Write("+ InitializeConsoleApp");

		AppCore.SetConversionUIType(UIType.HeadlessCLI);

		await BusinessLogicPackageInfo.GetBusLogicPackageInfoService();

		await BusinessLogicPackageInfo.GetBusLogicPackageInfoServiceOffline();

		await BusinessLogicPackageInfo.GetSemanticVersionServerInformationService();

		string compilerCheckMessage;
		CompilerCheck.PerformCheck(out compilerCheckMessage);
		if (compilerCheckMessage.Length > 0) {
			Console.WriteLine(ViewAboutWindows.MissingItemMustAlwaysShowTag00() + " (" + compilerCheckMessage + "). " + ViewAboutWindows.MissingItemMustAlwaysShowTag01() + ".");
			return false;
		}

		if (AppState._rateLimitReached) {
			Console.WriteLine(ViewAboutWindows.RateLimitReachedMessage());
			return false;
		}

		// Registers the code-page encodings, which .NET needs before it can read legacy code
		// pages.
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		ConversionScripts.Initialize();
		ApplicationOptions.InitializeOptions();
		((ConsoleServiceHost)ServiceHost._current)._scriptManager.SetScriptSource((ScriptManager.ScriptSource)ConversionScripts._scriptSource);

		if (_p0.Length > 1) {
			// The argument is lowercased first, so ".DAT" and ".Opt" match too.
			if (StringExtensions.EndsWithOrdinal(_p0[_p0.Length - 1].ToLower(), ".dat")) {
				Console.WriteLine("Command line conversion now only accepts the options file ('.opt' extension). You can generate this from the UI version of the converter via the File menu.");
				return false;
			}

			if (StringExtensions.EndsWithOrdinal(_p0[_p0.Length - 1].ToLower(), ".opt")) {
				_importedOptions = true;

				// The path is trimmed and resolved against the current directory.
				string command = Path.GetFullPath(_p0[_p0.Length - 1].Trim());

				if (!ApplicationOptions.ImportOptions(command)) {
					Console.WriteLine("The file " + command + " was not found.");
					return false;
				}
			}
		}

		Logger.Write("- InitializeConsoleApp");

		return true;
	}

	/// <summary>
	/// Stops on "exit" in any case, or when ReadLine returns null at end of input. "h", "help", "v"
	/// and "version" must match exactly. Any other line, blank ones included, is split and passed
	/// to a new conversion, and a blank line yields an empty argument array.
	/// </summary>
	public static async Task ConsoleLoop() {
		while (true) {
			Console.Write("> ");
			string command = Console.ReadLine();

			if (command == null)
				break;

			if ((command == "h") || (command == "help")) {
				Console.WriteLine("Available commands:");
				Console.WriteLine("  version or v      Display version information");
				Console.WriteLine("  exit or Ctrl-C    Close the application");
				Console.WriteLine("  [args]            Perform a new conversion with the specified arguments - examples below");
				Console.WriteLine();

				foreach (string str in StringTools.SplitTextIfNeeded(ConsoleText._mustAlwaysShowLog.Replace("\n\n", "\n"), '\n', false)) {
					Console.WriteLine(str);
				}

				continue;
			}

			if ((command == "v") || (command == "version")) {
				string latestVersionNumber = BusinessLogicPackageInfo._latestVersion;

				string thisVersionNumber = AppCore._versionNumber;
				// The latest version is shown only when it is known, differs from this one and is
				// not the placeholder initial value.
				if (latestVersionNumber.Length > 0 && latestVersionNumber != thisVersionNumber && latestVersionNumber != BusinessLogicPackageInfo._latestVersionNumberInitializedValue) {
					Console.WriteLine(thisVersionNumber + " (latest version: " + latestVersionNumber + ")");
				}
				else {
					Console.WriteLine(AppCore._versionNumber);
				}

				continue;
			}

			if (command.ToLower() == "exit") {
				break;
			}

			await CSharpToPythonConsole.Program.PerformCommandLineConversion(SplitArguments(command));
		}
	}

	/// <summary>
	/// A double quote toggles quoting and is dropped, and whitespace splits arguments only outside
	/// quotes. For example, -i "my dir" x gives "-i", "my dir" and "x". An empty pair "" adds
	/// nothing, and an unclosed quote makes the rest of the line one argument.
	/// </summary>
	private static string[] SplitArguments(string input) {
		var args = new List<string>();
		var current = new StringBuilder();
		bool inQuotes = false;

		foreach (char c in input) {
			if (c == '"') {
				inQuotes = !inQuotes;
				continue;
			}

			if (char.IsWhiteSpace(c) && !inQuotes) {
				if (current.Length > 0) {
					args.Add(current.ToString());
					current.Clear();
				}
			}
			else {
				current.Append(c);
			}
		}

		if (current.Length > 0)
			args.Add(current.ToString());

		return args.ToArray();
	}
}
