using System.Text;
using System.Text.RegularExpressions;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The files a project takes out of its compile items (&lt;Compile Remove="..."/&gt;): they are neither converted nor
/// copied with the project's other files. Patterns are relative to the project folder, with MSBuild's wildcards
/// ('*', '?', and "**" for any folders) and either directory separator.
/// </summary>
internal static class CompileRemovals
{
	private static readonly Regex RemoveAttribute = new Regex(@"<Compile\b[^>]*?\bRemove\s*=\s*""([^""]*)""", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

	private static readonly List<Regex> removals = new List<Regex>();

	/// <summary>Takes the removals of a project file (its properties resolved), replacing those of the last project.</summary>
	public static void Load(string projectFileContents)
	{
		removals.Clear();
		foreach (Match match in RemoveAttribute.Matches(projectFileContents))
		{
			string value = ((ProjectState)ProjectStateProvider.Instance).ResolveProperties(match.Groups[1].Value).Replace("&amp;", "&");
			foreach (string pattern in value.Split(';'))
			{
				string normalized = Normalize(pattern);
				if (normalized.Length > 0)
				{
					removals.Add(new Regex("^" + GlobToRegex(normalized) + "$", OperatingSystem.IsWindows() ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.CultureInvariant));
				}
			}
		}
	}

	public static void Clear()
	{
		removals.Clear();
	}

	/// <summary>
	/// The item (a path relative to the project folder, an include pattern, or a full path, taken relative to the
	/// project folder) matches a removal pattern.
	/// </summary>
	public static bool IsRemoved(string item)
	{
		if (removals.Count == 0)
		{
			return false;
		}

		string projectFolder = ((ProjectState)ProjectStateProvider.Instance).ProjectFolder;
		string path = Normalize(Path.IsPathRooted(item) && projectFolder.Length > 0 ? Path.GetRelativePath(projectFolder, item) : item);
		foreach (Regex removal in removals)
		{
			if (removal.IsMatch(path))
			{
				return true;
			}
		}

		return false;
	}

	private static string Normalize(string path)
	{
		string normalized = path.Trim().Replace('\\', '/');
		while (normalized.StartsWith("./", StringComparison.Ordinal))
		{
			normalized = normalized.Substring(2);
		}

		return normalized;
	}

	private static string GlobToRegex(string pattern)
	{
		var regex = new StringBuilder();
		for (int i = 0; i < pattern.Length; i++)
		{
			char c = pattern[i];
			if (c == '*' && i + 1 < pattern.Length && pattern[i + 1] == '*')
			{
				bool folderPart = i + 2 < pattern.Length && pattern[i + 2] == '/';
				regex.Append(folderPart ? "(?:.*/)?" : ".*");
				i += folderPart ? 2 : 1;
			}
			else if (c == '*')
			{
				regex.Append("[^/]*");
			}
			else if (c == '?')
			{
				regex.Append("[^/]");
			}
			else
			{
				regex.Append(Regex.Escape(c.ToString()));
			}
		}

		return regex.ToString();
	}
}
