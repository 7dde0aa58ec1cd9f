/// <summary>
/// Recognizes the names of converted properties where they are part of the Python accessor declarations ("def Name(self)",
/// "@Name.setter", "Name = property(...)"): a qualifier must not be put before them.
/// </summary>
internal static class AccessorConversion
{
    private static readonly string[] DecoratorSuffixes = { ".setter", ".getter", ".deleter" };

    /// <summary>True if <paramref name="name"/> at <paramref name="index"/> of <paramref name="code"/> is declared there as a converted accessor.</summary>
    public static bool IsConvertedAccessor(string code, int index, string name, bool caseSensitive)
    {
        // A name that does not occur at index gives false.
        if (index < 0 || !LineScanner.OccursAt(code, index, name, false, caseSensitive))
            return false;

        int after = index + name.Length;
        char previous = LineScanner.PreviousNonSpaceChar(code, index - 1);
        // This covers the "@Name.setter", "@Name.getter" and "@Name.deleter" decorators, whose
        // suffixes compare case-sensitively.
        if (previous == '@')
        {
            foreach (string suffix in DecoratorSuffixes)
            {
                if (LineScanner.OccursAt(code, after, suffix, false, true))
                    return true;
            }
        }

        // For "def Name(", the word before the name must be exactly "def".
        if (IdentifierScanning.IdentifierBefore(code, index - 1) == "def" && LineScanner.NextNonSpaceChar(code, after) == '(')
            return true;

        // "Name = property(" counts only when the name is the first thing after the line's
        // indentation.
        return index == LineScanner.Indentation(code).Length && LineScanner.OccursAt(code, after, "= property(", true, true);
    }
}
