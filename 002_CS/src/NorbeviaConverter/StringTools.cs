namespace CSharpToPythonConsole;

/// <summary>
/// Text helpers of the console program.
/// </summary>
internal static class StringTools {

	/// <summary>The parts of text between separators (the whole text when it holds none), trimmed if trimParts.</summary>
	public static List<string> SplitTextIfNeeded(string text, char separator, bool trimParts) {
		List<string> parts = new List<string>(text.Split(separator));
		if (trimParts) {
			for (int i = 0; i < parts.Count; i++) {
				parts[i] = parts[i].Trim();
			}
		}

		return parts;
	}
}
