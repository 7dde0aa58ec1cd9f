using System.Threading.Tasks;

namespace Dorbevo
{
    /// <summary>
    /// The reading of the .NET assemblies that conversions look types up in (the engine's assembly manager): the core
    /// library and the assemblies of the SDKs the options select. It runs on a worker thread from the program's start;
    /// a conversion waits for it to end (and starts it where the program's start did not), and after a change of the
    /// SDK choices the next wait reads the assemblies they added.
    /// </summary>
    internal static class MetadataReferenceExtensions
    {
        private static Task loading;

        public static void StartLoading()
        {
            loading = Task.Run(() =>
            {
                LibraryTypes.Instance.Assemblies.InitializeAssemblyManager(PackageCatalog.LoadAssembly);
                return ReadSelectedAssembliesAsync();
            });
        }

        public static Task WaitForThreadFinishTaskAsync()
        {
            if (loading == null)
                StartLoading();
            else if (loading.IsCompleted)
                loading = Task.Run(ReadSelectedAssembliesAsync);
            return loading;
        }

        /// <summary>
        /// Reads the assemblies of the SDKs that are not read yet, as the assembly manager holds them (the SDK dialog
        /// refreshes them from the options).
        /// </summary>
        private static Task ReadSelectedAssembliesAsync()
        {
            AssemblyManager assemblies = LibraryTypes.Instance.Assemblies;
            assemblies.LoadAllAssemblies();
            return assemblies.ReflectAssembliesAsync();
        }
    }
}
