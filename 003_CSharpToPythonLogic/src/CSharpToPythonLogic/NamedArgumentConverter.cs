/// <summary>Named arguments of a call of a declared method ("Resize(height: 2, width: 3)").</summary>
internal static class NamedArgumentConverter
{
    /// <summary>
    /// Rewrites an argument list that has named arguments as positional arguments in the order of the method's
    /// <paramref name="parameterCount"/> parameters, skipped optional parameters getting their default values.
    /// <paramref name="argumentPositions"/> holds, for each argument as written, the index of its parameter (-1 for a
    /// positional one; null when the list has no ':'). <paramref name="reorderFailed"/> is true when a name matches no
    /// parameter; the list is then left as it is, as it is when it has no named argument.
    /// </summary>
    public static void Reorder(ref string argumentText, int parameterCount, IReadOnlyList<Parameter> parameters, out List<int> argumentPositions, out bool reorderFailed)
        => CSToPyLogic.ReorderNamedArguments(ref argumentText, Math.Min(parameterCount, parameters?.Count ?? 0), parameters, out argumentPositions, out reorderFailed);
}
