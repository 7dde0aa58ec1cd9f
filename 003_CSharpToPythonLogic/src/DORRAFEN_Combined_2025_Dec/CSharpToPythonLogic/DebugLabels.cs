/// <summary>Labels of the lines the debug report writes.</summary>
internal static class DebugLabels
{
    public const string SnippetConversionPrefix = "Last snippet conversion: ";
}
