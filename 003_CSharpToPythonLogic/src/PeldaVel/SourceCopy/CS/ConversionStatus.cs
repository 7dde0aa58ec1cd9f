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
}
