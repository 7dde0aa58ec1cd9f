/// <summary>
/// Interpolated strings in the first pass. They become format calls (<c>$"Sum: {a + b}"</c> becomes
/// <c>string.Format("Sum: {0}", a + b)</c>), so that the expressions in the holes are converted as code by the later
/// passes, which then turn the call into Python's <c>"Sum: {0}".format(a + b)</c>.
/// </summary>
internal static class InterpolatedStringConverter
{
    /// <summary>
    /// Converts the interpolated strings of the line. A string that goes on past the end of the line takes in the lines
    /// after it, which become "ignore".
    /// </summary>
    public static void Convert(ref string line, List<string> lines, int lineIndex) => StringInterpolationConverter.ConvertInterpolations(ref line, lines, lineIndex);

    /// <summary>The index of the '}' that closes the interpolation hole opened at <paramref name="openBraceIndex"/>; -1 if the line does not close it.</summary>
    public static int GetInterpolationEndIndex(string line, int openBraceIndex) => StringInterpolationConverter.FindClosingBrace(line, openBraceIndex);
}
