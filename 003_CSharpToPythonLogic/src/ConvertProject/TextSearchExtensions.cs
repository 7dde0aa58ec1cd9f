namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The ordinal and case-insensitive text searches that the project converter calls on the engine's TextSearch
/// (whose own members are C#-aware word searches): plain searches in project files and paths, over the engine's
/// StringExtensions.
/// </summary>
internal static class TextSearchExtensions
{
	extension(TextSearch)
	{
		public static int IndexOfOrdinal(string text, string value) => StringExtensions.IndexOfOrdinal(text, value);

		public static int IndexOfOrdinal(string text, string value, int startIndex) => StringExtensions.IndexOfOrdinal(text, value, startIndex);

		public static int IndexOfIgnoreCase(string text, string value) => StringExtensions.IndexOfIgnoreCase(text, value);

		public static int IndexOfIgnoreCase(string text, string value, int startIndex) => StringExtensions.IndexOfIgnoreCase(text, value, startIndex);

		public static bool ContainsOrdinal(string text, string value) => StringExtensions.IndexOfOrdinal(text, value) > -1;

		public static bool StartsWithOrdinal(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

		public static bool EndsWithOrdinal(string text, string value) => StringExtensions.EndsWithOrdinal(text, value);

		public static bool EndsWithIgnoreCase(string text, string value) => StringExtensions.EndsWithIgnoreCase(text, value);

		public static bool EqualsIgnoreCase(string text, string value) => StringExtensions.EqualsIgnoreCase(text, value);

		public static int LastIndexOfDirectorySeparator(string path, int startIndex) => StringExtensions.LastIndexOfSlash(path, startIndex);

		/// <summary>The text with the length characters at index replaced by replacement.</summary>
		public static string ReplaceSubstring(string text, int index, int length, string replacement) => text.Remove(index, length).Insert(index, replacement);
	}
}
