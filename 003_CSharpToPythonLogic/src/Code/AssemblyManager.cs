using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class AssemblyManager
{
    /// <summary>
    /// RuntimeProfile compares the name of typeof(object)'s assembly against these two constants,
    /// so they must match the core library names exactly.
    /// </summary>
    public const string SystemPrivateCoreLibName = "System.Private.CoreLib";
    public const string MscorlibName = "mscorlib";
    
    // A function that short circuits to Assembly.Load.
    // This is the correct function to use when calling this Class's InitializeAssemblyManager
    //   from within a Thread.
    public delegate System.Reflection.Assembly AssemblyLoader(string assemblyName);
    /// <summary>
    /// Stays null until InitializeAssemblyManager runs. ReflectAssembliesAsync calls it without a
    /// null check, and its catch receives the resulting exception.
    /// </summary>
    private AssemblyManager.AssemblyLoader _assemblyLoader;
    /// <summary>
    /// True only while ReflectAssembliesAsync runs. Its finally resets it even after an early
    /// return or a caught exception.
    /// </summary>
    public bool IsReflecting { get; private set; }
    
    // A functional collection of lists to track assemblies.
    // Not every assembly is in every list.
    // This would be a LOT easier if this class were
    //   a Google style Singleton.
    private readonly System.Collections.Generic.List<AssemblyData> _reflectionList = new System.Collections.Generic.List<AssemblyData>();
    /// <summary>
    /// The "all" dictionaries only grow and keep every AssemblyData ever created. _coreAssemblies
    /// and _frameworkAssemblies hold the current selection. Both point at the same instances, so
    /// load and reflection state carries over when an entry is selected again.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, AssemblyData> _allCoreAssemblies = new System.Collections.Generic.Dictionary<string, AssemblyData>();
    private readonly System.Collections.Generic.Dictionary<string, AssemblyData> _allFrameworkAssemblies = new System.Collections.Generic.Dictionary<string, AssemblyData>();
    private readonly System.Collections.Generic.Dictionary<string, AssemblyData> _coreAssemblies = new System.Collections.Generic.Dictionary<string, AssemblyData>();
    private readonly System.Collections.Generic.Dictionary<string, AssemblyData> _frameworkAssemblies = new System.Collections.Generic.Dictionary<string, AssemblyData>();
    // Contains all lower string case values and their associated assembly names.
    //   It is used to cover the situation when a user mixes the case when associating
    //   a namespace to an assembly with assemblies to reflect.
    private readonly System.Collections.Generic.Dictionary<string, string> _coreNamespaceMap = new System.Collections.Generic.Dictionary<string, string>();
    /// <summary>
    /// Keys are lower case, and values keep their original casing.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, string> _frameworkNamespaceMap = new System.Collections.Generic.Dictionary<string, string>();
    // Externally called as the first call into this Class after
    //   creating it.
    // Sets the framework and core library collections.
    public void InitializeAssemblyManager(AssemblyManager.AssemblyLoader assemblyLoader)
    {
        // Both the framework and the core collections are built, whatever runtime is running. Only
        // the later Load* calls pick one of them by RuntimeProfile.
        Logger.Write("+ InitializeAssemblyManager");
        // Load the pointer to the function that loads an assembly.
        // When this delegate is called it does Assembly.Load(param)
        _assemblyLoader = assemblyLoader;
        // Finds and loads minimal assemblies (mscorlib, System) from the
        //   master list assemblies.
        LoadFrameworkAssemblies();
        // Look for specialized assemblies to support our expanded function list, (core library, Roslyn, packages) and attach them to the master collections.
        LoadCoreAssemblies();
        Logger.Write("- InitializeAssemblyManager");
    }
    public static string CoreLibraryName
    {
        get
        {
			// On a runtime that is neither, the mscorlib name is returned.
			if(RuntimeProfile.IsNetCore) return SystemPrivateCoreLibName;
			else return MscorlibName;
        }
    }
    internal System.Collections.Generic.IReadOnlyList<AssemblyData> Assemblies => _reflectionList;
    /// <summary>
    /// Matches by Name only, so a different AssemblyData instance with the same name counts as
    /// present.
    /// </summary>
    internal bool Contains(AssemblyData assemblyData)
    {
        foreach (AssemblyData existingAssemblyData in _reflectionList)
        {
            if (existingAssemblyData.Name == assemblyData.Name)
            {
                return true;
            }
        }
        return false;
    }
    // Translate an imported namespace to an equivalent assembly name that actually
    //   has a class that supports the namespace.
    // Yes, the user may still have namespaces that cover various bins, or
    //    possibly supplied their own DLL that has the standard namespace.
   public string GetAssemblyNameForNamespace(string namespaceName)
    {
        // Names without a map entry come back unchanged and are then used as assembly names. On a
        // runtime that is neither, every name comes back unchanged.
        if(RuntimeProfile.IsNetFramework)
        {
            if (_frameworkNamespaceMap.TryGetValue(namespaceName.ToLower(), out string value))
            {
                return value;
            }
            return namespaceName;
        }
        else if(RuntimeProfile.IsNetCore)
        {
            if (_coreNamespaceMap.TryGetValue(namespaceName.ToLower(), out string value))
            {
                return value;
            }
            return namespaceName;
        }
        else return namespaceName;
    }
    private void LoadFrameworkAssemblies()
    {
        // Never seen this before but, if it is called more than once we need to
        //   at least clear this out.
        if (_frameworkAssemblies.Count > 0 || _allFrameworkAssemblies.Count > 0 || _frameworkNamespaceMap.Count > 0)
        {
            _frameworkAssemblies.Clear();
            _allFrameworkAssemblies.Clear();
            _frameworkNamespaceMap.Clear();
        }
        // Executing assembly is mscorlib, System
        AssemblyData mscorlibAssemblyData = new AssemblyData(MscorlibName);
        // The same instance goes into both dictionaries.
        _ = _allFrameworkAssemblies.TryAdd(MscorlibName, mscorlibAssemblyData);
        _ = _frameworkAssemblies.TryAdd(MscorlibName, mscorlibAssemblyData);
        // lower case the assembly name because the lookup
        //   function does ToLower on incoming namespace names.
        _ = _frameworkNamespaceMap.TryAdd(MscorlibName.ToLower(), MscorlibName);
        string systemAssemblyName = "System";
        AssemblyData systemAssemblyData = new AssemblyData(systemAssemblyName);
        _ = _allFrameworkAssemblies.TryAdd(systemAssemblyName, systemAssemblyData);
        _ = _frameworkAssemblies.TryAdd(systemAssemblyName, systemAssemblyData);
        _ = _frameworkNamespaceMap.TryAdd(systemAssemblyName.ToLower(), systemAssemblyName);
    }
    // Clears the core library collections of possible duplicates and renews them
    //   with a complete copy of the core library data so that
    //   the user could potentially reload.
    // Basically mirrors the framework collections and sets a specialized collection for each
    //   type of possible final destination.
    private void LoadCoreAssemblies()
    {
        if (_coreAssemblies.Count > 0 || _allCoreAssemblies.Count > 0 || _coreNamespaceMap.Count > 0)
        {
            _coreAssemblies.Clear();
            _allCoreAssemblies.Clear();
            _coreNamespaceMap.Clear();
        }
        AssemblyData systemPrivateCoreLibAssemblyData = new AssemblyData(SystemPrivateCoreLibName);    // This assembly has everything.
        _ = _allCoreAssemblies.TryAdd(SystemPrivateCoreLibName, systemPrivateCoreLibAssemblyData);
        _ = _coreAssemblies.TryAdd(SystemPrivateCoreLibName, systemPrivateCoreLibAssemblyData);
        _ = _coreNamespaceMap.TryAdd(SystemPrivateCoreLibName.ToLower(), SystemPrivateCoreLibName);
        // System.Runtime is added only for Roslyn, and AddCoreLibraries indexes it under the same
        // condition. ParserKind must not switch to Roslyn after initialization, or that lookup
        // throws KeyNotFoundException.
        if (AppCore.ParserKind == ParserKind.Roslyn)
        {
            string systemRuntimeAssemblyName = "System.Runtime";
            AssemblyData systemRuntimeAssemblyData = new AssemblyData(systemRuntimeAssemblyName);
            _ = _allCoreAssemblies.TryAdd(systemRuntimeAssemblyName, systemRuntimeAssemblyData);
            _ = _coreAssemblies.TryAdd(systemRuntimeAssemblyName, systemRuntimeAssemblyData);
            _ = _coreNamespaceMap.TryAdd(systemRuntimeAssemblyName.ToLower(), systemRuntimeAssemblyName);
        }
        // These bins must be loaded all the time due to how the Linq to Lambda
        //    replacement code works.
        // Only C# will break from shading them.
        // However, shading them breaks the Nuget needs of converting Powershell.
        foreach (string namespaceName in PackageCatalog.DefaultPackage.AssemblyNames)
        {
            AssemblyData assemblyData = new AssemblyData(namespaceName);
            _ = _allCoreAssemblies.TryAdd(namespaceName, assemblyData);
            _ = _coreAssemblies.TryAdd(namespaceName, assemblyData);
            _ = _coreNamespaceMap.TryAdd(namespaceName.ToLower(), namespaceName);
        }
        PackageDefinition customPackage = PackageCatalog.CustomPackage;
        if (customPackage != null)
        {
            foreach (string assemblyName in customPackage.AssemblyNames)
            {
                AssemblyData assemblyData = new AssemblyData(assemblyName);
                _ = _allCoreAssemblies.TryAdd(assemblyName, assemblyData);
                _ = _coreAssemblies.TryAdd(assemblyName, assemblyData);
                _ = _coreNamespaceMap.TryAdd(assemblyName.ToLower(), assemblyName);
            }
    }
    }
    // Allows attaching new association of namespace to assembly after called once.
    public void RefreshCoreAssemblies()
    {
        // Rebuilds the current core selection from the packages only. The core library,
        // System.Runtime and _coreNamespaceMap are left as they were, and AddCoreLibraries still
        // supplies the first two.
        _coreAssemblies.Clear();
        System.Collections.Generic.HashSet<string> cleanAssemblySet = new System.Collections.Generic.HashSet<string>();
        foreach (string namespaceName in PackageCatalog.DefaultPackage.AssemblyNames)
        {
            _ = cleanAssemblySet.Add(namespaceName);
            if (!_coreAssemblies.ContainsKey(namespaceName))
            {
                // An existing entry in _allCoreAssemblies is reused, keeping its loaded and
                // reflected state.
                _ = _allCoreAssemblies.TryAdd(namespaceName, new AssemblyData(namespaceName));
                _ = _coreAssemblies.TryAdd(namespaceName, _allCoreAssemblies[namespaceName]);
            }
        }
        PackageDefinition customPackage = PackageCatalog.CustomPackage;
        if (customPackage != null)
        {
            foreach (string assemblyName in customPackage.AssemblyNames)
            {
                _ = cleanAssemblySet.Add(assemblyName);
                if (!_coreAssemblies.ContainsKey(assemblyName))
                {
                    _ = _allCoreAssemblies.TryAdd(assemblyName, new AssemblyData(assemblyName));
                    _ = _coreAssemblies.TryAdd(assemblyName, _allCoreAssemblies[assemblyName]);
                }
            }
    }
        // Clean assemblies not used, for some reason.
        System.Collections.Generic.List<string> assembliesToRemove = new System.Collections.Generic.List<string>();
        foreach (string namespaceName in _coreAssemblies.Keys)
        {
            if (!cleanAssemblySet.Contains(namespaceName))
            {
                assembliesToRemove.Add(namespaceName);
            }
        }
        // Removal happens in a second loop because changing a Dictionary while enumerating its
        // Keys throws InvalidOperationException.
        foreach (string namespaceName in assembliesToRemove)
        {
            _ = _coreAssemblies.Remove(namespaceName);
        }
    }
    // Load the preamble of loaded assemblies to reflect type and
    //    assembly data.
    // Enhanced with minimal or maximum need.
    private void AddCoreLibraries()
    {
        // The indexers throw KeyNotFoundException unless InitializeAssemblyManager ran first. On a
        // runtime that is neither, nothing is added.
        if(RuntimeProfile.IsNetFramework)
        {
            _reflectionList.Add(_allFrameworkAssemblies[MscorlibName]);
            _reflectionList.Add(_allFrameworkAssemblies["System"]);
        }
        else if(RuntimeProfile.IsNetCore)
        {
            _reflectionList.Add(_allCoreAssemblies[SystemPrivateCoreLibName]);
            if (AppCore.ParserKind == ParserKind.Roslyn)
            {
                _reflectionList.Add(_allCoreAssemblies["System.Runtime"]);
            }
        }
    }
    // Call this function in a hierarchial order.
    // This call loads all assemblies, beginning with the minimal instance,
    //   into the reflection list.  In other words, every namespace (not generated)
    //   that we might have supported, no matter how spurious, is loaded.
    public void LoadAllAssemblies()
    {
        // Reset list after first load.
        _reflectionList.Clear();
        // Used to load the core library first
        AddCoreLibraries();
        // The core libraries are already in the list, and Contains skips them by name, so each
        // assembly appears once.
        if (RuntimeProfile.IsNetFramework)
        {
            foreach (string keyName in _frameworkAssemblies.Keys)
            {
                if (!Contains(_frameworkAssemblies[keyName]))
                {
                    _reflectionList.Add(_frameworkAssemblies[keyName]);
                }
            }
        }
        else if (RuntimeProfile.IsNetCore)
        {
            foreach (string keyName in _coreAssemblies.Keys)
            {
                if (!Contains(_coreAssemblies[keyName]))
                {
                    _reflectionList.Add(_coreAssemblies[keyName]);
                }
            }
        }
    }
    // Call this function in a hierarchial order.
    // This call tries to load only the identified assemblies into the reflection list
    //   regardless of their past state.
    public void LoadMappedAssemblies()
    {
        // Reset list after first load.
        _reflectionList.Clear();
        // Used to load the core library first
        AddCoreLibraries();
        // Special case!
        // Visual Basic code on the .NET Framework also needs
        //   the compatibility assembly.
        if (ConversionOptions.IsVisualBasicSource && RuntimeProfile.IsNetFramework && _allFrameworkAssemblies.ContainsKey("Microsoft.VisualBasic.Compatibility"))
        {
            _reflectionList.Add(_allFrameworkAssemblies["Microsoft.VisualBasic.Compatibility"]);
        }
        // Each mapped name is translated first. A name not yet known gets a new AssemblyData,
        // which stays in the "all" dictionary for later calls.
        foreach (string mappedAssemblyName in NamespaceMappings.Instance.MappedAssemblyNames)
        {
            string packageAssemblyName = GetAssemblyNameForNamespace(mappedAssemblyName);
            if (RuntimeProfile.IsNetFramework)
            {
                _ = _allFrameworkAssemblies.TryAdd(packageAssemblyName, new AssemblyData(packageAssemblyName));
                if (!Contains(_allFrameworkAssemblies[packageAssemblyName]))
                {
                    _reflectionList.Add(_allFrameworkAssemblies[packageAssemblyName]);
                }
            }
            else if (RuntimeProfile.IsNetCore)
            {
                _ = _allCoreAssemblies.TryAdd(packageAssemblyName, new AssemblyData(packageAssemblyName));
                if (!Contains(_allCoreAssemblies[packageAssemblyName]))
                {
                    _reflectionList.Add(_allCoreAssemblies[packageAssemblyName]);
                }
            }
        }
    }
    // Call this function in a hierarchial order.
    // This call loads only minimal assemblies to reflect (mscorlib, System) as
    //   namespace management is already handled.  In other words, ensures that
    //   only namespaces that are in the actual code are loaded.  Does not attempt to 
    //   fix bad namespaces.
    public void LoadMinimalAssemblies()
    {
        // Reset list after first load.
        _reflectionList.Clear();
        // Used to load the core library first
        AddCoreLibraries();
        if (RuntimeProfile.IsNetFramework)
        {
            foreach (string keyName in _frameworkAssemblies.Keys)
            {
                if (!Contains(_frameworkAssemblies[keyName]))
                {
                    _reflectionList.Add(_frameworkAssemblies[keyName]);
                }
            }
        }
        else if (RuntimeProfile.IsNetCore)
        {
            foreach (string keyName in _coreAssemblies.Keys)
            {
                if (!Contains(_coreAssemblies[keyName]))
                {
                    _reflectionList.Add(_coreAssemblies[keyName]);
                }
            }
        }
    }
    // True when an assembly in the reflection list has neither failed to load
    //   nor been reflected yet.
    public bool HasAssembliesToReflect
    {
        get
        {
            // An empty reflection list gives false.
            foreach (AssemblyData assemblyData in _reflectionList)
            {
                if (!assemblyData.LoadFailed && !assemblyData.IsReflected)
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// The types of every selected assembly are reflected before any members, because the second
    /// WhenAll starts only after the first completes. An assembly whose loader returns null keeps a
    /// null Assembly; it is skipped this run and tried again on the next call. Any exception is
    /// logged by its message and not rethrown, which can leave some assemblies reflected and others
    /// not.
    /// </summary>
    public async System.Threading.Tasks.Task ReflectAssembliesAsync()
    {
        IsReflecting = true;
        try
        {
            // Identify and load any null DLLs first.
            List<AssemblyData> assembliesToReflect = new List<AssemblyData>();
            foreach (AssemblyData assemblyData in _reflectionList)
            {
                if(!assemblyData.LoadFailed
                    && assemblyData.Assembly == null)
                {
                    System.Reflection.Assembly loadedAssembly = _assemblyLoader(assemblyData.Name);
                    if (loadedAssembly != null)
                    {
                        assemblyData.SetAssembly(loadedAssembly);
                    }
                }
                // If the assembly has not already been reflected
                //   and it has data.
                if (!assemblyData.IsReflected
                    && assemblyData.Assembly != null)
                {
                    assembliesToReflect.Add(assemblyData);
                }
            }
            // If there are no assemblies to reflect
            //   then get out now!
            if (assembliesToReflect.Count == 0)
            {
                return;
            }
            // Using a SemaphoreSlim to control the concurrency level.
            System.Threading.SemaphoreSlim typesThrottler = new System.Threading.SemaphoreSlim(10);
            await System.Threading.Tasks.Task.WhenAll(assembliesToReflect.Select(async assemblyData =>
            {
                await typesThrottler.WaitAsync();
                try
                {
                    await assemblyData.ReflectTypesAsync();
                    // Adding some delay here lets the other Tasks run.
                    await System.Threading.Tasks.Task.Delay(5);
                }
                finally
                {
                    // Released in finally so that a failing assembly does not keep its slot.
                    typesThrottler.Release();
                }
            }));
            System.Threading.SemaphoreSlim membersThrottler = new System.Threading.SemaphoreSlim(10);
            await System.Threading.Tasks.Task.WhenAll(assembliesToReflect.Select(async assemblyData =>
            {
                await membersThrottler.WaitAsync();
                try
                {
                    await assemblyData.ReflectMembersAsync();
                    // Adding some delay here lets the other Tasks run.
                    await System.Threading.Tasks.Task.Delay(5);
                }
                finally
                {
                    membersThrottler.Release();
                }
            }));
            return;
        }
        catch (Exception exception)
        {
            Logger.Write(exception.Message);
            return;
        }
        finally
        {
            IsReflecting = false;
        }
    }
}
