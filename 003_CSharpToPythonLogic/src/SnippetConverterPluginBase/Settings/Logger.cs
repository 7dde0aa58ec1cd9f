using System.Diagnostics;

/// <summary>The diagnostic log of the library: timed lines to the trace listeners the host program registers.</summary>
internal static class Logger
{
    /// <summary>Writes message with the time of day; "+ Name" and "- Name" mark the start and end of an operation.</summary>
    public static void Write(string message)
    {
        Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + message);
    }
}
