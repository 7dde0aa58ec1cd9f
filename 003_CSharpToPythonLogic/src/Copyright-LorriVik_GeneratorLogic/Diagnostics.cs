using System;

/// <summary>
/// Trace output of the conversion passes: each line a pass works on and the time a pass took, written to
/// System.Diagnostics.Trace. Off unless the environment variable CSHARPTOPYTHON_TRACE is "1" or a front end turns it on.
/// </summary>
internal static class Diagnostics
{
    private const string TraceCategory = "CSharpToPython";

    public static bool TracingEnabled { get; set; } = Environment.GetEnvironmentVariable("CSHARPTOPYTHON_TRACE") == "1";

    public static bool DebugMode => TracingEnabled;

    /// <summary>
    /// Traces the line <paramref name="passName"/> is working on in <paramref name="sourceName"/>;
    /// <paramref name="fromCache"/> marks a pass that runs on cached parser state.
    /// </summary>
    public static void TraceLine(string line, string passName, string sourceName, bool fromCache)
    {
        if (TracingEnabled)
        {
            System.Diagnostics.Trace.WriteLine(passName + (fromCache ? " (cached)" : "") + " [" + sourceName + "] " + line, TraceCategory);
        }
    }

    public static void LogTiming(string sourceName, int elapsedMilliseconds, string passTag)
    {
        if (TracingEnabled)
        {
            System.Diagnostics.Trace.WriteLine(passTag + " [" + sourceName + "] " + elapsedMilliseconds + " ms", TraceCategory);
        }
    }

    public static void OutputCodeBlock(string line, string passName, string sourceName, bool fromCache) => TraceLine(line, passName, sourceName, fromCache);

    public static void OutputTimeElapsed(string sourceName, int elapsedMilliseconds, string passTag) => LogTiming(sourceName, elapsedMilliseconds, passTag);
}
