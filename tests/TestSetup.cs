/*
 * Keeps the test run away from the real user's settings and gives each test its own empty folder
 * under one temporary folder for this process. Tests run one after another because they share
 * static options, conversion state and a single UI thread.
 */
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CSharpToPython.Tests;

internal static class TestSetup
{
    public static readonly string Home = Path.Combine(Path.GetTempPath(), "csharptopython-tests-" + Environment.ProcessId);

    [ModuleInitializer]
    internal static void KeepSettingsInATempFolder()
    {
        Directory.CreateDirectory(Home);
        Environment.SetEnvironmentVariable("HOME", Home);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
    }

    public static string NewFolder(string name)
    {
        // Eight hex characters of a new GUID keep folders with the same name apart.
        string folder = Path.Combine(Home, name + "-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        return folder;
    }
}
