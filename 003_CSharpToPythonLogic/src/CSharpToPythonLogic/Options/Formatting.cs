namespace Options;

/// <summary>Layout options and the layout of the lines the passes write (the alias Formatting names this class).</summary>
internal static class Formatting
{
    private const string BlockIndentLevelKey = "inserted_brace_indent_level";

    /// <summary>
    /// Where the first pass puts the braces it adds around a statement that had none, in indentation levels relative
    /// to that statement: -1 puts them at the level of the enclosing statement.
    /// </summary>
    public static int BlockIndentLevel
    {
        get => ConverterOptions.GetOption(BlockIndentLevelKey, -1);
        set => ConverterOptions.PutOption(BlockIndentLevelKey, value);
    }

    /// <summary>One level of indentation.</summary>
    public static string INDENT => LineScanner.IndentUnit;

    /// <summary>A Python comment line with one space between its '#' and its text ("#note" becomes "# note").</summary>
    public static string FormatComment(string line)
    {
        int marker = 0;
        while (marker < line.Length && char.IsWhiteSpace(line[marker]))
            marker++;

        // A run of '#' counts as one marker, so "##note" becomes "## note". A "#!" line is left as
        // it is.
        if (marker < line.Length && line[marker] == '#')
        {
            int text = marker + 1;
            while (text < line.Length && line[text] == '#')
                text++;

            if (text < line.Length && !char.IsWhiteSpace(line[text]) && line[text] != '!')
                line = line.Insert(text, " ");
        }

        // Trailing white space goes from every line, comment or not.
        return line.TrimEnd();
    }

    /// <summary>A converted code line indented with spaces (leading tabs become <see cref="INDENT"/>) and without trailing white space.</summary>
    public static void FormatCode(ref string line)
    {
        // Only leading tabs are replaced: two leading tabs become two INDENT units, and a tab
        // after other text stays.
        int tabs = 0;
        while (tabs < line.Length && line[tabs] == '\t')
            tabs++;

        if (tabs > 0)
            line = LineScanner.Repeat(tabs, INDENT) + line.Substring(tabs);

        line = line.TrimEnd();
    }
}
