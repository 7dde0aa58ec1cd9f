/// <summary>
/// The source code as the conversion shows it after its own rewrites (e.g. "System.Nullable&lt;T&gt;" written back as "T?"
/// where the conversion found T to be a reference type).
/// </summary>
internal static class ConversionOutput
{
    public static string ModifiedSource { get; set; } = "";
}
