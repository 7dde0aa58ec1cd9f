using System.Threading.Tasks;

namespace Dorbevo
{
    /// <summary>
    /// The reading of the .NET assemblies that conversions look types up in (the engine's assembly manager). It runs on
    /// a worker thread from the program's start; a conversion waits for it to end.
    /// </summary>
    internal static class MetadataReferenceExtensions
    {
        private static Task loading = Task.CompletedTask;

        public static void StartLoading()
        {
            loading = Task.Run(() => LibraryTypes.Instance.Assemblies.InitializeAssemblyManager(PackageCatalog.LoadAssembly));
        }

        public static Task WaitForThreadFinishTaskAsync() => loading;
    }
}
