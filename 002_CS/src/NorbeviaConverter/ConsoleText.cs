/*
 * Builds the console program's texts: the usage text, the progress line for each of the seven
 * conversion steps, and one-line messages about licences, missing files, arguments, saving and
 * stopping. Each member only joins strings, and the step names are the only data it holds.
 */
namespace CSharpToPythonConsole;

/// <summary>
/// The texts of the console program: its usage, the steps of a conversion, and its messages about arguments.
/// </summary>
internal static class ConsoleText {

	/// <summary>
	/// The names are in the order the steps run. Their count, 7, is the total that StepText prints,
	/// so adding a name changes the "of N" of every progress line.
	/// </summary>
	private static readonly string[] StepNames = {
		"reading the code",
		"collecting the types",
		"collecting the base classes",
		"collecting the members",
		"collecting the inherited members",
		"converting",
		"finishing the output"
	};

	/// <summary>The argument forms, with examples (the <c>help</c> command and a wrong argument show them).</summary>
	public static string _mustAlwaysShowLog =>
		"Arguments (in quotes where they hold spaces), each form optionally followed by an options file (.opt):\n\n" +
		"  Program.cs                       convert one C# file to Program.py beside it\n" +
		"  Program.cs TargetFolder          convert one C# file into TargetFolder\n" +
		"  Program.cs Target.py             convert one C# file to Target.py\n" +
		"  SourceFolder TargetFolder        convert the C# files of a folder and its sub-folders\n" +
		"  Project.csproj TargetFolder      convert a C# project\n" +
		"  \"Group name\"                     convert the projects of a project group of the options\n" +
		"  ... Options.opt                  convert with the options of that file (the desktop program saves them)\n" +
		"The target folder may not be the source folder or lie within it.";

	/// <summary>The progress line of a conversion step (1 to 7).</summary>
	public static string StepText(int step) {
		// The step is 1-based, so StepText(6) gives "Step 6 of 7: converting". A step below 1 or
		// above 7 indexes outside the array and throws.
		return "Step " + step.ToString() + " of " + StepNames.Length.ToString() + ": " + StepNames[step - 1];
	}

	public static string LicenseRejected(string code) {
		return "The license code " + code + " was rejected; " + AppCore.CurrentProductName + " runs as the Free Edition.";
	}

	public static string FileNotFound(string path) {
		return "The file " + path + " was not found.";
	}

	public static string TargetFolderMissing(string source) {
		return "A target folder is needed after " + source + ".";
	}

	/// <summary>
	/// This is printed before the usage text when the first argument matches none of the forms that
	/// ConvertArguments checks.
	/// </summary>
	public static string UnknownArgument(string argument) {
		return argument + " is neither a C# file, a folder, a project nor a project group of the options.";
	}

	public static string SolutionNotConverted(string path) {
		return "Solutions are not converted (" + path + "): convert each of its projects (.csproj) instead.";
	}

	public static string SavedTo(string path) {
		return "The converted code was saved to " + path + ".";
	}

	public static string ConversionStopped(string reason) {
		return "The conversion stopped: " + reason;
	}
}
