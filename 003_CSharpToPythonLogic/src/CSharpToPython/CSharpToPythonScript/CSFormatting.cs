/// <summary>Layout of the C# lines the conversion inserts.</summary>
internal static class CSFormatting
{
    /// <summary>One level of indentation (the unit of <see cref="Options.Formatting"/>).</summary>
    public static string Indent => Options.Formatting.INDENT;
}
