/// <summary>
/// Leading whitespace is ignored; a keyword appearing later in the line gives false.
/// </summary>
internal static class LineHelper
{
    /// <summary>True if the line (after its indentation) begins with keyword as a whole word.</summary>
    public static bool StartsWithKeyword(string line, string keyword) => LineScanner.IndexOfWord(line.TrimStart(), keyword, 0, true) == 0;
}
