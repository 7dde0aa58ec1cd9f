/// <summary>
/// Forwards tracing and timing to Diagnostics: Enabled mirrors its tracing switch, LogLine traces
/// one line, and RecordElapsed logs milliseconds per pass tag.
/// </summary>
internal static class Profiler
{
    public static bool Enabled => Diagnostics.TracingEnabled;

    public static void LogLine(string line, string passName, string sourceName, bool fromCache) => Diagnostics.TraceLine(line, passName, sourceName, fromCache);

    public static void RecordElapsed(string sourceName, int elapsedMilliseconds, string passTag) => Diagnostics.LogTiming(sourceName, elapsedMilliseconds, passTag);
}
