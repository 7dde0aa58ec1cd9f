namespace CSharpToPythonConsole;

/// <summary>
/// The counts of a folder or project conversion since its start (<see cref="Reset"/>): the lines of code phase 1 read,
/// the files the final pass finished, and the notes, warnings and to-do tasks the engine wrote into them.
/// </summary>
internal static class ConversionStats {

	private const string TaskLabel = "TODO TASK:";

	private const string WarningLabel = "WARNING:";

	private const string NoteLabel = "NOTE:";

	private static int startTickCount = Environment.TickCount;

	private static int lineCount;

	private static int fileCount;

	private static int noteCount;

	private static int warningCount;

	private static int taskCount;

	public static void Reset() {
		startTickCount = Environment.TickCount;
		lineCount = 0;
		fileCount = 0;
		noteCount = 0;
		warningCount = 0;
		taskCount = 0;
	}

	public static void ResetCounts() => Reset();

	public static void AddLines(int count) {
		lineCount += count;
	}

	/// <summary>Counts a converted file and the notes, warnings and to-do tasks in its comment lines.</summary>
	public static void AddFile(string convertedCode) {
		fileCount++;
		foreach (string line in convertedCode.Split('\n')) {
			string comment = line.TrimStart();
			if (!comment.StartsWith('#')) {
				continue;
			}

			comment = comment.Substring(1).TrimStart();
			if (comment.StartsWith(TaskLabel, StringComparison.Ordinal)) {
				taskCount++;
			}
			else if (comment.StartsWith(WarningLabel, StringComparison.Ordinal)) {
				warningCount++;
			}
			else if (comment.StartsWith(NoteLabel, StringComparison.Ordinal)) {
				noteCount++;
			}
		}
	}

	/// <summary>The counts the settings store keeps in its history of conversions.</summary>
	public static void GetCounts(ref int notes, ref int warnings, ref int tasks) {
		notes = noteCount;
		warnings = warningCount;
		tasks = taskCount;
	}

	/// <summary>What the conversion did: its lines and time, its files, and the issues it left for the user.</summary>
	public static string Summary =>
		ConversionMessages.CompletionMessage(startTickCount, lineCount) + "\n" +
		fileCount.ToString() + (fileCount == 1 ? " file was" : " files were") + " converted, with " +
		noteCount.ToString() + (noteCount == 1 ? " note, " : " notes, ") +
		warningCount.ToString() + (warningCount == 1 ? " warning and " : " warnings and ") +
		taskCount.ToString() + (taskCount == 1 ? " to-do task." : " to-do tasks.");
}
