using System.Diagnostics;
using System.IO;

/// <summary>
/// The program's diagnostic log, written through the engine's Logger to the trace listeners. The settings store
/// (ElnoRio) switches on from the user settings whether the log is kept in a file in the data folder ("record
/// conversion process") and whether the passes trace each line they work on ("record last lines parsed").
/// </summary>
internal static class ProgramLog
{
    private const string LogFileExtension = ".log";
    private static TextWriterTraceListener logFileListener;

    internal static void Configure(bool recordConversionProcess, bool recordLastLinesParsed)
    {
        // The file listener is added once and stays for the life of the process. A later call with
        // false does not remove it.
        if (recordConversionProcess && logFileListener == null)
        {
            // '/' in the product name would act as a folder separator in the path.
            string logFilePath = Path.Combine(ApplicationConsoleCommon.ProductFolder, AppCore.CurrentProductName.Replace('/', ' ') + LogFileExtension);
            logFileListener = new TextWriterTraceListener(logFilePath);
            Trace.Listeners.Add(logFileListener);
            // Without AutoFlush, entries could stay buffered and never reach the file.
            Trace.AutoFlush = true;
        }
        // Configure can only switch tracing on, never off.
        Diagnostics.TracingEnabled = Diagnostics.TracingEnabled || recordLastLinesParsed;
    }

    internal static void Write(string message)
    {
        Logger.Write(message);
    }
}
