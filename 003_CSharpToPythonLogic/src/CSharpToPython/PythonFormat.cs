/// <summary>Layout of the Python lines the conversion writes.</summary>
internal static class PythonFormat
{
    /// <summary>One level of indentation (the unit of <see cref="Options.Formatting"/>).</summary>
    public static string Indent => Options.Formatting.INDENT;
}
