global using ConverterOptions = CSharpToPythonLogic.ConverterOptions;

namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="ConverterOptions"/> under the ids Options.PythonConversionOptions and the desktop program use (ConverterOptions).</summary>
public static partial class ConverterOptions
{
    /// <summary>
    /// This only forwards to GetOption, passing the name, default text and dictionary on unchanged.
    /// </summary>
    public static T _g1858<T>(string name, string defaultValue, IReadOnlyDictionary<string, T> dictionary) where T : struct => GetOption(name, defaultValue, dictionary);

    /// <summary>
    /// This only forwards to SetDotnetCoreSdks.
    /// </summary>
    public static void _g1927(Dictionary<string, DotnetCoreSdkData> sdks) => SetDotnetCoreSdks(sdks);
}
