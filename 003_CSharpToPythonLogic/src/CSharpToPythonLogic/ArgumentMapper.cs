/// <summary>Maps a call's named arguments ("count: 2") to the positions of the declared method's parameters.</summary>
internal static class ArgumentMapper
{
    /// <summary>
    /// Rewrites an argument list with named arguments as positional arguments in parameter order (defaults filled in);
    /// positions gives the parameter index of each argument (-1 for a positional one), mismatch tells a name that isn't a parameter.
    /// </summary>
    public static void MapNamedArguments(ref string arguments, int parameterCount, IReadOnlyList<Parameter> parameters, out List<int> positions, out bool mismatch)
        => CSToPyLogic.ReorderNamedArguments(ref arguments, parameterCount, parameters, out positions, out mismatch);
}
