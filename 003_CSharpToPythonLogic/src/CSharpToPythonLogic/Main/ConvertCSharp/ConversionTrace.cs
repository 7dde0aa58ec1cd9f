/// <summary>
/// Routes first-pass tracing and timing to Diagnostics, passing every argument through unchanged;
/// IsEnabled mirrors its tracing switch.
/// </summary>
internal static class ConversionTrace
{
    public static bool IsEnabled => Diagnostics.TracingEnabled;

    public static void TraceLine(string line, string passName, string sourceName, bool fromCache) => Diagnostics.TraceLine(line, passName, sourceName, fromCache);

    public static void LogElapsed(string sourceName, int elapsedMilliseconds, string passTag) => Diagnostics.LogTiming(sourceName, elapsedMilliseconds, passTag);
}
