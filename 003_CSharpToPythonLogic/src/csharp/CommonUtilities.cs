/// <summary>Look-ups shared by the type providers.</summary>
internal static class CommonUtilities
{
	/// <summary>
	/// True when one of the interfaces is the type of that name (its full name, or its name without the namespace) with
	/// that number of type arguments.
	/// </summary>
	public static bool GetExpressionName(string name, int typeArgumentCount, IReadOnlyList<InterfaceDefinition> interfaces)
	{
		if (string.IsNullOrEmpty(name) || interfaces == null)
			return false;

		foreach (InterfaceDefinition definition in interfaces)
		{
			if (definition.TypeArgumentCount == typeArgumentCount &&
				(definition.FullName == name || definition.FullName.EndsWith("." + name, StringComparison.Ordinal)))
				return true;
		}
		return false;
	}
}
