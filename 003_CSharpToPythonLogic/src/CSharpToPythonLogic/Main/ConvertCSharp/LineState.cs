/// <summary>The line being converted, as it was before the conversion changed it (LineState is an alias of this class).</summary>
internal static class LineState
{
    /// <summary>The current line before the conversion of the line started.</summary>
    public static string OriginalLine { get; set; } = "";

    /// <summary>The current line as read from the source; "" between conversions.</summary>
    public static string SourceLine { get; set; } = "";

    /// <summary>
    /// Reads and writes of _g28 go to OriginalLine; the two names share one value.
    /// </summary>
    public static string _g28
    {
        get => OriginalLine;
        set => OriginalLine = value;
    }

    /// <summary>
    /// Reads and writes of _g29 go to SourceLine.
    /// </summary>
    public static string _g29
    {
        get => SourceLine;
        set => SourceLine = value;
    }
}
