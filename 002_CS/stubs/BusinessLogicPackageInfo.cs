// Stand-in for the maker's online version service, which can't be had here.
// The console asks that service at start (ConsoleCommon.InitializeConsoleApp) for the latest version of the product,
// and `version` shows the latest version beside its own when the two differ. Every call here answers as the console
// does when the server is unreachable: nothing is learned, the latest version stays unknown
// (_latestVersionNumberInitializedValue), and `version` prints this build's version only.
using System.Threading.Tasks;

namespace CSharpToPythonConsole;

internal static class BusinessLogicPackageInfo
{
    public const string _latestVersionNumberInitializedValue = "0.0.0";

    public static string _latestVersion { get; } = _latestVersionNumberInitializedValue;

    /// <summary>The package information of the online service; false: the server was not reached.</summary>
    public static Task<bool> GetBusLogicPackageInfoService() => Task.FromResult(false);

    /// <summary>The package information kept from an earlier answer of the service; false: there is none.</summary>
    public static Task<bool> GetBusLogicPackageInfoServiceOffline() => Task.FromResult(false);

    /// <summary>The latest version from the version server; false: the server was not reached.</summary>
    public static Task<bool> GetSemanticVersionServerInformationService() => Task.FromResult(false);
}
