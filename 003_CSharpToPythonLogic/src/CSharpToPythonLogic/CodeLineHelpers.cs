/// <summary>Reading the marks that the passes put on a declaration line.</summary>
internal static class CodeLineHelpers
{
    /// <summary>
    /// The default-value marker that the line starts with (after its indentation), telling that its left-hand side still
    /// needs a default value (<see cref="DefaultMarkers"/>); "" if it has none.
    /// </summary>
    public static string GetLhsDefaultValue(string line)
    {
        string statement = line.TrimStart();
        foreach (string marker in new[] { DefaultMarkers.StringDefault, DefaultMarkers.GeneralDefault })
        {
            if (statement.StartsWith(marker, StringComparison.Ordinal) && (statement.Length == marker.Length || char.IsWhiteSpace(statement[marker.Length])))
                return marker;
        }

        return "";
    }
}
