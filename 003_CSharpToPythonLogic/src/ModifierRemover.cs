using System.Text;

/// <summary>
/// The modifiers at the start of a member header (after its indentation and attribute sections): reading them, and
/// removing the ones that a converted member does not keep.
/// </summary>
internal static class ModifierRemover
{
    /// <summary>
    /// Only these words are read as modifiers; the scan in RewriteModifiers stops at the first word
    /// that is not one of them.
    /// </summary>
    private static readonly HashSet<string> MemberModifiers = new HashSet<string>(StringComparer.Ordinal)
    {
        "public", "private", "protected", "internal", "file", "static", "readonly", "const", "volatile", "virtual", "override",
        "abstract", "sealed", "new", "extern", "unsafe", "partial", "async", "required"
    };

    /// <summary>The modifiers of a property that its get and set methods do not take over.</summary>
    private static readonly HashSet<string> PropertyModifiersNotKept = new HashSet<string>(StringComparer.Ordinal)
    {
        "new", "sealed", "required", "unsafe", "extern", "partial", "readonly", "volatile"
    };

    /// <summary>Removes the <c>readonly</c> modifier (of a member of a struct); true if the header had it.</summary>
    public static bool RemoveReadOnlyModifier(ref string header) => RewriteModifiers(ref header, modifiers => modifiers.RemoveAll(modifier => modifier == "readonly") > 0);

    /// <summary>Removes the modifiers of a property header that its get and set methods do not take over (<c>new</c>, <c>sealed</c>, <c>required</c>...).</summary>
    public static void RemovePropertyModifiers(ref string header) => RewriteModifiers(ref header, modifiers => modifiers.RemoveAll(PropertyModifiersNotKept.Contains) > 0);

    /// <summary>The header without the modifier <paramref name="modifier"/> (e.g. "static").</summary>
    public static string RemoveModifier(string header, string modifier)
    {
        // List.Remove drops only the first occurrence. The header is rebuilt only when the
        // modifier was found, otherwise it is returned unchanged.
        RewriteModifiers(ref header, modifiers => modifiers.Remove(modifier));
        return header;
    }

    /// <summary>
    /// Lets <paramref name="rewrite"/> change the list of modifiers that start the header (in their order) and puts the
    /// changed list back when it returns true; returns what <paramref name="rewrite"/> returned.
    /// </summary>
    public static bool RewriteModifiers(ref string header, Func<List<string>, bool> rewrite)
    {
        int start = ModifiersStart(header);
        List<string> modifiers = new List<string>();
        int end = start;
        while (true)
        {
            string word = IdentifierScanning.IdentifierAt(header, end);
            if (word.Length == 0 || !MemberModifiers.Contains(word))
                break;

            // The search starts at end, so it finds the word just read and not an earlier
            // occurrence of the same text.
            int wordEnd = header.IndexOf(word, end, StringComparison.Ordinal) + word.Length;
            // A modifier must be followed by whitespace. A word that ends the header, or runs
            // straight into another character, stops the scan and is not taken as a modifier.
            if (wordEnd >= header.Length || !char.IsWhiteSpace(header[wordEnd]))
                break;

            modifiers.Add(word);
            end = wordEnd;
            // end is moved past the whitespace after each modifier, so everything from end on is
            // the rest of the header.
            while (end < header.Length && char.IsWhiteSpace(header[end]))
                end++;
        }

        // When rewrite returns false the header is not rebuilt, so its spacing stays exactly as it
        // was.
        if (!rewrite(modifiers))
            return false;

        StringBuilder result = new StringBuilder(header.Length);
        result.Append(header, 0, start);
        // Each kept modifier is followed by a single space, so the original spacing between the
        // modifiers becomes single spaces.
        foreach (string modifier in modifiers)
            result.Append(modifier).Append(' ');

        result.Append(header, end, header.Length - end);
        header = result.ToString();
        return true;
    }

    /// <summary>The index after the indentation and the attribute sections that start the header.</summary>
    private static int ModifiersStart(string header)
    {
        int index = 0;
        while (index < header.Length && char.IsWhiteSpace(header[index]))
            index++;

        while (index < header.Length && header[index] == '[')
        {
            int close = BracketMatcher.FindClose(header, index);
            // An unclosed '[' stops the scan at that bracket, so no modifiers are found after it.
            if (close == -1)
                break;

            index = close + 1;
            while (index < header.Length && char.IsWhiteSpace(header[index]))
                index++;
        }

        return index;
    }
}
