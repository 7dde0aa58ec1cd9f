/// <summary>Attribute sections ("[Obsolete]") in front of a member header or a parameter, which Python has no equivalent for.</summary>
internal static class AttributeConverter
{
    /// <summary>Removes the attribute sections that start the header (after its indentation), with a note that they were not converted.</summary>
    public static void ConvertAttributes(ref string header)
    {
        string indentation = LineScanner.Indentation(header);
        if (!TakeLeadingAttributes(header.Substring(indentation.Length), out string attributes, out string rest))
            return;

        header = indentation + rest;
        ConversionNotes.Add(NoteKind.Attributes, attributes);
    }

    /// <summary>Takes the attribute sections off the start of <paramref name="modifiers"/> ("[In] ref") into <paramref name="attributes"/> ("[In]").</summary>
    public static void ExtractAttributes(ref string modifiers, out string attributes)
    {
        if (TakeLeadingAttributes(modifiers.TrimStart(), out attributes, out string rest))
            modifiers = rest;
    }

    private static bool TakeLeadingAttributes(string text, out string attributes, out string rest)
    {
        attributes = "";
        int index = 0;
        while (index < text.Length && text[index] == '[')
        {
            int close = BracketMatcher.FindClose(text, index);
            if (close == -1)
                break;

            attributes += text.Substring(index, close + 1 - index);
            index = close + 1;
            while (index < text.Length && char.IsWhiteSpace(text[index]))
                index++;
        }

        rest = text.Substring(index);
        return attributes.Length > 0;
    }
}
