public static partial class ConversionStatus
{
    /// <summary>
    /// The code line a pass is working on (comments removed), for status display and error reports.
    /// </summary>
    public static string CurrentLine = "";

    /// <summary>
    /// The source line a pass is working on, as it was read.
    /// </summary>
    public static string CurrentSourceLine = "";

    /// <summary>
    /// True while a front end runs a conversion (a snippet or a set of files).
    /// </summary>
    public static bool IsConverting;

    /// <summary>
    /// The name of the file a front end is converting, for its progress display; null between conversions.
    /// </summary>
    public static string CurrentFile;
}
