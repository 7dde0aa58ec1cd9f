global using _g1819 = CSharpToPythonLogic.ConverterOptions;

namespace CSharpToPythonLogic;

/// <summary>The members of <see cref="ConverterOptions"/> under the ids Options.PythonConversionOptions and the desktop program use (_g1819).</summary>
public static partial class ConverterOptions
{
    public static bool Copyright_LorriVik_g1856(string name, bool defaultValue) => GetOption(name, defaultValue);

    public static T _g1858<T>(string name, string defaultValue, IReadOnlyDictionary<string, T> dictionary) where T : struct => GetOption(name, defaultValue, dictionary);

    public static void _g1860(string name, bool value) => PutOption(name, value);

    public static void _g1862<T>(string name, T value) => PutOption(name, value);

    public static IReadOnlyDictionary<string, List<MemberReplacement>> _g1882 => MemberReplacements;

    public static DotnetCoreSdkData _g1920 => OptionalSdk;

    public static void Copyright_LorriVik_g1921(string name) => SetOptionalSdkName(name);

    public static Dictionary<string, DotnetCoreSdkData> Copyright_LorriVik_g1926 => DotnetCoreSdks;

    public static void _g1927(Dictionary<string, DotnetCoreSdkData> sdks) => SetDotnetCoreSdks(sdks);
}
