/// <summary>
/// Counts the source lines the analysis passes have worked through since the last <see cref="AppCore"/> reset,
/// for a front end that shows progress.
/// </summary>
internal static class ProgressReporter
{
    public static int StepCount { get; private set; }

    public static void Step()
    {
        StepCount++;
    }

    public static void Reset()
    {
        StepCount = 0;
    }
}
