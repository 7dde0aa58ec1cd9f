/*
 * Tracks which helper snippets the converted Python output needs and emits their text. A static
 * dictionary maps each HelperNames value to a HelperClass entry that holds a file name, default
 * text and a needed flag. Conversion code sets flags through DetermineIfHelperTextNeeded.
 * Afterwards, AppendHelperCode concatenates the flagged texts onto the converted code and clears
 * the flags, while NeededHelperClasses returns the flagged entries as separate items. The
 * MainFunction entry has no default text; its body comes from the shared mainFunctionText field,
 * so AddMainFunctionText must run before either emitter.
 */
using System.Collections.Concurrent;



public static class HelperFunctions
{

	#region Helper Determination

	private static readonly Dictionary<HelperNames, HelperClass> HelpersList;

	/// <summary>
	/// Shared state written by AddMainFunctionText and read by both emitters, so a new call
	/// overwrites the previous snippet's values.
	/// </summary>
	private static string snippetName;
	private static string mainFunctionText;

	static HelperFunctions()
	{
		HelpersList = [];

		DeclareAllHelpers();
	}

	private static void DeclareAllHelpers()
	{
		// TryAdd skips keys that are already present, so without this Clear a repeated call would
		// keep the old entries instead of fresh ones.
		HelpersList.Clear(); // Clear for unit testing repeatability.

		HelpersList.TryAdd(HelperNames.DisposableInterface, new HelperClass(HelperClasses.DisposableInterfaceClassName, "dorbevo_disposable" + Constants.Helper_File_Extension, HelperClasses.DisposableInterfaceClassText));
		HelpersList.TryAdd(HelperNames.OutObject, new HelperClass(HelperClasses.OutObjectClassName, "dorbevo_out_object" + Constants.Helper_File_Extension, HelperClasses.OutObjectText));
		HelpersList.TryAdd(HelperNames.RefObject, new HelperClass(HelperClasses.RefObjectClassName, "dorbevo_ref_object" + Constants.Helper_File_Extension, HelperClasses.RefObjectText));
		HelpersList.TryAdd(HelperNames.TryParseHelper, new HelperClass(HelperClasses.TryParseHelperClassName, "dorbevo_try_parse" + Constants.Helper_File_Extension, HelperClasses.TryParseHelperText));
		// Placeholder entry with empty name and text; AddMainFunctionText sets its file name and
		// supplies its body through mainFunctionText.
		HelpersList.TryAdd(HelperNames.MainFunction, new HelperClass("", "", ""));
	}

	internal static void DetermineIfHelperTextNeeded(HelperNames helperName)
	{
		// Names missing from the dictionary are ignored silently.
		if (HelpersList.TryGetValue(helperName, out HelperClass? helper))
		{
			helper.DetermineIfHelperTextNeeded();
		}
	}

	/// <summary>
	/// Returns false for a name that was never registered.
	/// </summary>
	internal static bool HelperNeeded(HelperNames helperName) =>
		HelpersList.TryGetValue(helperName, out HelperClass? helper) && helper.IsHelperNeeded;

	public static void ClearAllHelperDetermination()
	{
		// Reinitialize all of the HelperFunctions objects to the state they'd have on startup.
		foreach (HelperNames key in HelpersList.Keys)
		{
			// Only the flags are reset; HelperText and HelperClassName keep their last values
			// until the next emission or AddMainFunctionText overwrites them.
			HelpersList[key].IsHelperNeeded = false;
		}
	}

	internal static void SetHelperClassName(HelperNames helperName, string helperClassName)
	{
		if (HelpersList.TryGetValue(helperName, out HelperClass? helper))
		{
			helper.HelperClassName = helperClassName;
		}
	}

	#endregion Helper Determination

	#region Header Class and Function Declarations

	/// <summary>
	/// For example, if only OutObject is flagged, convertedCode gains two line breaks, the header
	/// comment, two more line breaks and that helper's default text. Clearing each flag afterwards
	/// means a second call appends nothing.
	/// </summary>
	public static void AppendHelperCode(ref string convertedCode)
	{
		foreach (HelperNames helperName in HelpersList.Keys)
		{
			if (HelpersList[helperName].IsHelperNeeded)
			{
				HelpersList[helperName].HelperText = "\r\n\r\n# Helper class added by " + AppCore.CurrentProductName + ":";

				if (helperName == HelperNames.MainFunction)
				{
					HelpersList[helperName].HelperText += "\r\n\r\n" + mainFunctionText;
				}
				else
				{
					HelpersList[helperName].HelperText += "\r\n\r\n" + HelpersList[helperName].DefaultHelperText;
				}

				convertedCode += HelpersList[helperName].HelperText;

				HelpersList[helperName].IsHelperNeeded = false;
			}
		}
	}

	/// <summary>
	/// Unlike AppendHelperCode, this leaves the flags set, so repeated reads return the same
	/// entries, but each read rewrites their HelperText.
	/// </summary>
	public static List<HelperClass> NeededHelperClasses
	{
		get
		{
			List<HelperClass> helpers = [];

			foreach (HelperNames helperName in HelpersList.Keys)
			{
				if (HelpersList[helperName].IsHelperNeeded)
				{
					if (helperName == HelperNames.MainFunction)
					{
						HelpersList[helperName].HelperText = mainFunctionText;
					}
					else
					{
						HelpersList[helperName].HelperText = HelpersList[helperName].DefaultHelperText;
					}
					// Adds a trailing CRLF at most once, so every returned text ends with a line
					// break.
					if (!HelpersList[helperName].HelperText.EndsWith("\r\n"))
					{
						HelpersList[helperName].HelperText += "\r\n";
					}

					helpers.Add(HelpersList[helperName]);
				}
			}

			return helpers;
		}
	}

	internal static bool IsHelperNeeded
	{
		get
		{
			// determine if any helper classes or functions are needed for the code conversion:
			foreach(HelperNames helperName in HelpersList.Keys)
			{
				if (HelpersList[helperName].IsHelperNeeded)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Example: with a class name "Program" and zero void Main functions, the text is "def
	/// main():", then the indent plus "Program.Main()", a blank line, and the __name__ guard that
	/// calls main().
	/// </summary>
	internal static void AddMainFunctionText(int numberOfVoidMainFunctions)
	{
		mainFunctionText = "";

		snippetName = ConversionMetrics.Instance.GetCodeSnippetName();

		// In script mode an empty snippet name becomes "snippet", so the file name built below is
		// never left without a name part.
		if (Environment_Constants.IsPythonScript && snippetName.Length == 0)
		{
			snippetName = "snippet";
		}

		DetermineIfHelperTextNeeded(HelperNames.MainFunction);
		SetHelperClassName(HelperNames.MainFunction, "dorbevo_" + snippetName.ToLower() + "_main" + Constants.Helper_File_Extension);

		string codeSnippetClassNamePrefix = ConversionMetrics.Instance.CodeSnippetClassName;

		// The dot is added only when a class name exists, so an empty name yields a bare "Main()".
		if (codeSnippetClassNamePrefix.Length > 0)
		{
			codeSnippetClassNamePrefix += ".";
		}

		mainFunctionText += "def main():";

		// A count of zero calls Main with no arguments; any other count passes an empty list.
		if (numberOfVoidMainFunctions == 0)
		{
			mainFunctionText += "\r\n" + ConversionCore.NumberOfIndentSpaces + codeSnippetClassNamePrefix + "Main()";
		}
		else
		{
			mainFunctionText += "\r\n" + ConversionCore.NumberOfIndentSpaces + codeSnippetClassNamePrefix + "Main([])";
		}

		mainFunctionText += "\r\n";
		mainFunctionText += "\r\nif __name__ == \"__main__\":";
		mainFunctionText += "\r\n" + ConversionCore.NumberOfIndentSpaces + "main()";

		// Output that is not a script gets one extra trailing line break.
		if (! Environment_Constants.IsPythonScript)
		{
			mainFunctionText += "\r\n";
		}
	}

	/// <summary>
	/// One registered helper: its emitted file name, fixed default text, the text produced at the
	/// last emission, and whether the current conversion needs it.
	/// </summary>
	public sealed class HelperClass(string className, string helperClassName, string defaultHelperText)
	{
		private readonly string className = className;
		public string DefaultHelperText { get; } = defaultHelperText;
		public string HelperClassName = helperClassName;
		public string HelperText = "";
		public bool IsHelperNeeded;

		/// <summary>
		/// Only ever sets the flag; clearing it is left to the owning HelperFunctions members.
		/// </summary>
		public void DetermineIfHelperTextNeeded() => this.IsHelperNeeded = true;
	}

	#endregion Header Class and Function Declarations
}
