using System.Text;

/// <summary>
/// The converter of the last complete main pass and its output, kept so that a later pass over the same code
/// (e.g. a snippet converted again with other options) can reuse the converter's parser state.
/// </summary>
internal static class CacheInfo
{
    public static Converter CachedConverter { get; private set; }

    public static string CachedOutput { get; private set; } = "";

    /// <summary>Keeps the converter of a complete main pass and its output; the imports its conversion needs join the run's.</summary>
    public static void ConverterCache(Converter converter, StringBuilder convertedLines)
    {
        CachedConverter = converter;
        CachedOutput = convertedLines.ToString();
        if (converter != null)
            ConversionState.Instance.TypingImports.Add(converter.Imports);
    }
}
