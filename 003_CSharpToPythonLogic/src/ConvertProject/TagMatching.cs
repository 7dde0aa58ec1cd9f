namespace CSharpToPythonLogic.ConvertProject;

/// <summary>Reading the XML of project files around a position: the name of the element an attribute belongs to.</summary>
internal static class TagMatching
{
	/// <summary>
	/// The word that ends at index or before it, white space skipped ("Compile" for the space in "&lt;Compile Include=");
	/// letters, digits, '_', '.' and '-' make up the word; empty when there is none.
	/// </summary>
	public static string GetPrecedingWord(string text, int index)
	{
		int end = Math.Min(index, text.Length - 1);
		while (end >= 0 && char.IsWhiteSpace(text[end]))
		{
			end--;
		}

		int start = end;
		while (start >= 0 && (char.IsLetterOrDigit(text[start]) || text[start] == '_' || text[start] == '.' || text[start] == '-'))
		{
			start--;
		}

		return text.Substring(start + 1, end - start);
	}
}
