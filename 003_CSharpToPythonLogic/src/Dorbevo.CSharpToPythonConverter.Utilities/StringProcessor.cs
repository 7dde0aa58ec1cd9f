/// <summary>What the main pass prepares over all the lines of a file before it converts them one by one.</summary>
internal static class StringProcessor
{
	private const string UsingStaticKeyword = "using static ";

	/// <summary>
	/// Registers the types that the file's "using static" directives import, so that the main pass writes the members it
	/// names without their type (enum members, which then look like plain variables, constants, static fields and static
	/// methods) with the type before them: Python has no such import. The directives of the file converted before are
	/// forgotten first.
	/// </summary>
	public static void ProcessFakeEnumsAndUsingStatics(List<string> lines)
	{
		UsingDirectives.Clear();

		foreach (string line in lines)
		{
			string text = line.Trim();
			if (text.StartsWith("global ", StringComparison.Ordinal))
				text = text.Substring("global ".Length).TrimStart();
			if (!text.StartsWith(UsingStaticKeyword, StringComparison.Ordinal))
				continue;

			string target = text.Substring(UsingStaticKeyword.Length).Trim().TrimEnd(';').Trim();
			if (target.StartsWith("global::", StringComparison.Ordinal))
				target = target.Substring("global::".Length);
			if (target.Length > 0 && target.IndexOf('=') < 0)
				UsingDirectives.AddUsing(target);
		}
	}
}
