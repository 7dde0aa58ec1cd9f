using System.Text;

/// <summary>The state that the passes keep about the output they write: needed helper code, pending notes, the current indentation and the cached last output.</summary>
internal static class OutputWriter
{
    /// <summary>Forgets what the previous conversion left for its output, before a new conversion starts.</summary>
    public static void Reset()
    {
        HelperFunctions.ClearAllHelperDetermination();
        ConversionNotes.Clear();
        // Each conversion starts unindented.
        LineScanner.CurrentIndentation = "";
    }

    /// <summary>Releases the output state when the program ends, the cached converter and its output included.</summary>
    public static void Shutdown()
    {
        Reset();
        // Shutdown first runs Reset, then hands the cache a null converter and an empty
        // StringBuilder.
        CacheInfo.ConverterCache(null, new StringBuilder());
    }
}
