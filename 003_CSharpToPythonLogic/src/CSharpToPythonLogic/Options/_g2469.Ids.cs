/*
 * Exposes two PythonConversionOptions settings under other names; each property reads and writes
 * the matching PythonConversionOptions property directly and keeps no state of its own.
 */
namespace Options;

/// <summary><see cref="PythonConversionOptions"/> under the ids the main pass uses.</summary>
internal static class _g2469
{
    public static RegionConversionMode _g2472
    {
        get => PythonConversionOptions.RegionConversion;
        set => PythonConversionOptions.RegionConversion = value;
    }

    public static bool _g2474
    {
        get => PythonConversionOptions.GenerateMainFunctionCallingOriginalMain;
        set => PythonConversionOptions.GenerateMainFunctionCallingOriginalMain = value;
    }
}
