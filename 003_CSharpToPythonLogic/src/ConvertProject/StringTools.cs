namespace CSharpToPythonLogic.ConvertProject;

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

	public static List<string> SplitToList(string text, char separator, bool trimParts) => SplitTextIfNeeded(text, separator, trimParts);

	/// <summary>The number of occurrences of value in text, matched ordinally, none overlapping.</summary>
	public static int CountOccurrences(string text, string value) {
		if (value.Length == 0) {
			return 0;
		}

		int count = 0;
		int index = text.IndexOf(value, StringComparison.Ordinal);
		while (index > -1) {
			count++;
			index = text.IndexOf(value, index + value.Length, StringComparison.Ordinal);
		}

		return count;
	}

	/// <summary>
	/// The text with find replaced by replacement: its first occurrence, or all when replaceAll; matched ordinally,
	/// ignoring case unless caseSensitive. Plain text: literals and comments are not skipped (paths, whole files).
	/// </summary>
	public static string ReplaceText(string text, string find, string replacement, bool replaceAll, bool caseSensitive) {
		if (find.Length == 0) {
			return text;
		}

		StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
		if (replaceAll) {
			return text.Replace(find, replacement, comparison);
		}

		int index = text.IndexOf(find, comparison);
		return index == -1 ? text : text.Substring(0, index) + replacement + text.Substring(index + find.Length);
	}

	/// <summary>The path with the first occurrence of one folder (a prefix of it) replaced by another (ReplaceText).</summary>
	public static string GetCaseInsensitiveReplacement(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => ReplaceText(text, find, replacement, replaceAll, caseSensitive);
}
