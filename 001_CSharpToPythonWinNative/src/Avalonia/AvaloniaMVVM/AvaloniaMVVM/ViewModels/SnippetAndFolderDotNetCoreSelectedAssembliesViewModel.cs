/*
 * Builds the list of a .NET Core SDK's assemblies for display. Every .dll in the SDK's resolved
 * folder becomes a NETAssembly, named without its extension and checked when the SDK's
 * SelectedAssemblies contains that name. A folder that does not resolve leaves the list empty.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AvaloniaMVVM.ViewModels
{
    /// <summary>The assemblies of an SDK's shared framework (its version folder), each checked when the SDK selects it.</summary>
    public class SnippetAndFolderDotNetCoreSelectedAssembliesViewModel : ViewModelBase
    {
        public List<NETAssembly> _assemblies { get; } = new List<NETAssembly>();

        public SnippetAndFolderDotNetCoreSelectedAssembliesViewModel(DotnetCoreSdkData sdk)
        {
            string folder = PackageCatalog.ResolveFolder(sdk.FolderName);
            // An empty path means no folder was found, so the list stays empty and
            // Directory.GetFiles is never called with "".
            if (folder.Length == 0)
                return;
            List<string> files = new List<string>(Directory.GetFiles(folder, "*.dll"));
            // Sorting ignores case, so the order does not depend on the file system; for example
            // mscorlib.dll comes before System.dll.
            files.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                _assemblies.Add(new NETAssembly(name, sdk.SelectedAssemblies.Contains(name)));
            }
        }
    }
}
