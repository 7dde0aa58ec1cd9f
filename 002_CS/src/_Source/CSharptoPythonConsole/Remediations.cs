namespace CSharpToPythonConsole;

/// <summary>
/// The helper files (dorbevo_*.py) that the converted files of a folder import: one for each helper class the
/// conversion found necessary (HelperFunctions.NeededHelperClasses), written beside the converted files.
/// </summary>
internal static class Remediations {

	public static IReadOnlyList<Remediation> All {
		get {
			List<Remediation> files = new List<Remediation>();
			foreach (HelperFunctions.HelperClass helper in HelperFunctions.NeededHelperClasses) {
				if (helper.HelperClassName.Length > 0) {
					files.Add(new Remediation(helper.HelperClassName, helper.HelperText.ReplaceLineEndings("\r\n")));
				}
			}

			return files;
		}
	}

	/// <summary>The helper files as the project conversion adds them to its output (GeneratedFiles.Files).</summary>
	public static IReadOnlyList<Remediation> Files => All;

	internal sealed class Remediation {

		public Remediation(string fileName, string content) {
			FileName = fileName;
			Content = content;
		}

		/// <summary>The file name of the helper (e.g. dorbevo_out_object.py).</summary>
		public string FileName { get; }

		/// <summary>The Python code of the helper class or function.</summary>
		public string Content { get; }

		public string Contents => Content;

		/// <summary>Where the file goes, relative to the target folder.</summary>
		public string RelativePath => FileName;
	}
}
