using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

/// <summary>
/// The .NET shared frameworks whose assemblies conversion reads (the default SDK's and the optional one the
/// options name), and the loading of their assemblies as metadata (System.Reflection.MetadataLoadContext).
/// A framework folder is looked for under the dotnet folder the user set (ConverterOptions.SetDotNetFolders),
/// then under the "shared" folder of the running .NET; where it holds version folders, the running version or
/// else the highest is taken.
/// </summary>
public static class PackageCatalog
{
    private static readonly object _lock = new object();
    private static readonly Dictionary<string, MetadataLoadContext> _contexts = new Dictionary<string, MetadataLoadContext>(StringComparer.Ordinal);

    public static PackageDefinition DefaultPackage
    {
        get
        {
            DotnetCoreSdkData sdk = ConverterOptions.DotnetCoreDefaultSdk;
            if (sdk == null)
            {
                return new PackageDefinition(ConverterOptions.CoreFrameworkName, new List<string>());
            }
            return new PackageDefinition(sdk.FolderName.Length > 0 ? sdk.FolderName : ConverterOptions.CoreFrameworkName, sdk.Assemblies);
        }
    }

    /// <summary>The optional SDK the options name (Windows Forms, WPF, ASP.NET Core); null when there is none.</summary>
    public static PackageDefinition CustomPackage
    {
        get
        {
            DotnetCoreSdkData sdk = ConverterOptions.OptionalSdk;
            if (sdk == null)
            {
                return null;
            }
            return new PackageDefinition(sdk.FolderName, sdk.Assemblies);
        }
    }

    /// <summary>
    /// Loads an assembly by its simple name ("System.Linq") from the frameworks' folders, as metadata only;
    /// null when no folder has it or it can't be read. Fits AssemblyManager.AssemblyLoader.
    /// </summary>
    public static Assembly LoadAssembly(string assemblyName)
    {
        var folders = new List<string>();
        foreach (PackageDefinition package in new[] { DefaultPackage, CustomPackage })
        {
            if (package != null)
            {
                string folder = ResolveFolder(package.FolderName);
                if (folder.Length > 0 && !folders.Contains(folder))
                {
                    folders.Add(folder);
                }
            }
        }
        return LoadAssembly(assemblyName, folders);
    }

    /// <summary>Loads an assembly by its simple name from a folder of .NET assemblies, as metadata only; null when it can't.</summary>
    public static Assembly LoadAssembly(string assemblyName, string folder)
    {
        return LoadAssembly(assemblyName, new List<string> { folder.Replace('\\', Path.DirectorySeparatorChar) });
    }

    private static Assembly LoadAssembly(string assemblyName, List<string> folders)
    {
        lock (_lock)
        {
            MetadataLoadContext context = GetContext(folders);
            if (context == null)
            {
                return null;
            }
            try
            {
                return context.LoadFromAssemblyName(assemblyName);
            }
            catch (Exception exception) when (exception is FileNotFoundException || exception is FileLoadException ||
                exception is BadImageFormatException || exception is ArgumentException)
            {
                return null;
            }
        }
    }

    /// <summary>The folder of the running .NET's core framework (…/shared/Microsoft.NETCore.App/VERSION).</summary>
    internal static string RuntimeFolder => RuntimeEnvironment.GetRuntimeDirectory().TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

    /// <summary>
    /// The folder of the .NET shared frameworks (Microsoft.NETCore.App, Microsoft.WindowsDesktop.App...): on Windows
    /// Program Files\dotnet\shared where it exists, otherwise the "shared" folder of the running .NET.
    /// </summary>
    public static string SharedFolder
    {
        get
        {
            if (OperatingSystem.IsWindows())
            {
                string programFilesShared = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\dotnet\\shared";
                if (Directory.Exists(programFilesShared))
                {
                    return programFilesShared;
                }
            }
            return Path.GetDirectoryName(Path.GetDirectoryName(RuntimeFolder)) ?? "";
        }
    }

    /// <summary>The folder holding a framework's assemblies; empty when it can't be found.</summary>
    internal static string ResolveFolder(string folderName)
    {
        if (string.IsNullOrWhiteSpace(folderName))
        {
            return "";
        }
        string relative = folderName.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar)
            .Trim(Path.DirectorySeparatorChar);
        if (Path.IsPathRooted(folderName))
        {
            return PickVersionFolder(folderName.Replace('\\', Path.DirectorySeparatorChar));
        }
        var roots = new List<string>();
        string userFolder = ConverterOptions.UserDotNetSdkFolderPath;
        if (!string.IsNullOrEmpty(userFolder))
        {
            userFolder = userFolder.Replace('\\', Path.DirectorySeparatorChar);
            roots.Add(userFolder);
            roots.Add(Path.Combine(userFolder, "shared"));
        }
        string runtimeShared = Path.GetDirectoryName(Path.GetDirectoryName(RuntimeFolder));
        if (!string.IsNullOrEmpty(runtimeShared))
        {
            roots.Add(runtimeShared);
        }
        foreach (string root in roots)
        {
            string folder = PickVersionFolder(Path.Combine(root, relative));
            if (folder.Length > 0)
            {
                return folder;
            }
        }
        return "";
    }

    private static string PickVersionFolder(string folder)
    {
        if (!Directory.Exists(folder))
        {
            return "";
        }
        if (Directory.EnumerateFiles(folder, "*.dll").Any())
        {
            return folder;
        }
        string runningVersion = Path.GetFileName(RuntimeFolder);
        string best = "";
        Version bestVersion = null;
        foreach (string versionFolder in Directory.EnumerateDirectories(folder))
        {
            string name = Path.GetFileName(versionFolder);
            if (name == runningVersion && Directory.EnumerateFiles(versionFolder, "*.dll").Any())
            {
                return versionFolder;
            }
            int suffix = name.IndexOf('-');
            if (Version.TryParse(suffix > -1 ? name.Substring(0, suffix) : name, out Version version) &&
                (bestVersion == null || version > bestVersion) && Directory.EnumerateFiles(versionFolder, "*.dll").Any())
            {
                bestVersion = version;
                best = versionFolder;
            }
        }
        return best;
    }

    /// <summary>
    /// The context reading the assemblies of some folders, with the running .NET's as fallback for what they lack;
    /// kept for the next load from the same folders.
    /// </summary>
    private static MetadataLoadContext GetContext(List<string> folders)
    {
        folders = folders.FindAll(Directory.Exists);
        if (!folders.Contains(RuntimeFolder))
        {
            folders.Add(RuntimeFolder);
        }
        string key = string.Join(Path.PathSeparator, folders);
        if (_contexts.TryGetValue(key, out MetadataLoadContext existing))
        {
            return existing;
        }
        var pathsByName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (string folder in folders)
        {
            foreach (string path in Directory.EnumerateFiles(folder, "*.dll"))
            {
                pathsByName.TryAdd(Path.GetFileNameWithoutExtension(path), path);
            }
        }
        if (pathsByName.Count == 0)
        {
            return null;
        }
        string coreAssemblyName = "System.Private.CoreLib";
        string chosenCoreLibrary = folders[0] == RuntimeFolder ? "" : Path.Combine(folders[0], coreAssemblyName + ".dll");
        if (chosenCoreLibrary.Length > 0 && !File.Exists(chosenCoreLibrary) && File.Exists(Path.Combine(folders[0], "System.Runtime.dll")))
        {
            // A reference pack: System.Runtime holds the core types, the running .NET's core library must not compete.
            coreAssemblyName = "System.Runtime";
            pathsByName.Remove("System.Private.CoreLib");
        }
        var context = new MetadataLoadContext(new PathAssemblyResolver(pathsByName.Values), coreAssemblyName);
        _contexts.Add(key, context);
        return context;
    }
}
