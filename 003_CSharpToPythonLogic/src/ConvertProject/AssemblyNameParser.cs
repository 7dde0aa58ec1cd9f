using System.Reflection;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>The parts of an assembly reference as project files write it ("System.Xml, Version=4.0.0.0, Culture=neutral, ...").</summary>
internal static class AssemblyNameParser
{
	/// <summary>The simple name of an assembly reference ("System.Xml"); the text itself, trimmed, when it is no assembly name.</summary>
	public static string GetSimpleName(string reference)
	{
		string text = reference.Trim();
		try
		{
			string name = new AssemblyName(text).Name;
			if (!string.IsNullOrEmpty(name))
			{
				return name;
			}
		}
		catch (Exception exception) when (exception is FileLoadException || exception is ArgumentException)
		{
		}

		int comma = text.IndexOf(',');
		return comma > -1 ? text.Substring(0, comma).Trim() : text;
	}
}
