/*
 * Holds assemblies supplied by the user and reflects them in two passes. AddDllFile wraps each
 * assembly in AssemblyData and stores it, and Assemblies exposes that list read-only.
 * ReflectAssembliesAsync first reflects the types of every stored assembly and then their members,
 * with IsReflecting set for the whole run.
 */
using System;
using System.Linq;

public sealed class UserAssemblyManager
{
    // A collection of all the DLLs which have been added manually through the AddDllFile function.
    private readonly System.Collections.Generic.List<AssemblyData> _userAssemblies = new System.Collections.Generic.List<AssemblyData>();
    public bool IsReflecting { get; private set; } = false;
    internal void Clear()
    {
        _userAssemblies.Clear();
    }
    /// <summary>
    /// Returns true when the wrapped assembly has been stored or was already present. The duplicate
    /// check uses the list's own equality for AssemblyData, unlike Contains, which compares by
    /// Name.
    /// </summary>
    public bool AddDllFile(System.Reflection.Assembly assembly, string fileName, bool isSelected)
    {
        AssemblyData assemblyData = new AssemblyData(assembly, fileName, isSelected);
        if (assemblyData != null)
        {
            if (!_userAssemblies.Contains(assemblyData))
            {
                _userAssemblies.Add(assemblyData);
            }
            return true;
        }
        return false;
    }
    internal System.Collections.Generic.IReadOnlyList<AssemblyData> Assemblies => _userAssemblies;
    internal bool Contains(AssemblyData assemblyData)
    {
        foreach (AssemblyData existingAssemblyData in _userAssemblies)
        {
            if (existingAssemblyData.Name == assemblyData.Name)
            {
                return true;
            }
        }
        return false;
    }
    public bool ContainsAssembly(string assemblyName)
    {
        foreach (AssemblyData assemblyData in _userAssemblies)
        {
            if (assemblyData.Name == assemblyName)
                return true;
        }
        return false;
    }
    /// <summary>
    /// True whenever any user assembly is stored, whether or not it has already been reflected.
    /// </summary>
    public bool HasAssembliesToReflect => _userAssemblies.Count > 0;
    public async System.Threading.Tasks.Task ReflectAssembliesAsync()
    {
        IsReflecting = true;
        try
        {
            if (_userAssemblies == null || _userAssemblies.Count == 0)
            {
                return;
            }
            // Using a SemaphoreSlim to control the concurrency level.
            System.Threading.SemaphoreSlim typesThrottler = new System.Threading.SemaphoreSlim(10);
            // Each pass runs at most ten reflections at once. The types pass finishes for all
            // assemblies before the members pass starts, and the short delay is taken while the
            // throttle slot is still held.
            await System.Threading.Tasks.Task.WhenAll(_userAssemblies.Select(async assemblyData =>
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
                    typesThrottler.Release();
                }
            }));
            System.Threading.SemaphoreSlim membersThrottler = new System.Threading.SemaphoreSlim(10);
            await System.Threading.Tasks.Task.WhenAll(_userAssemblies.Select(async assemblyData =>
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
        catch (Exception)
        {
            // Any exception from either pass ends the method without being logged, and the finally
            // block still clears IsReflecting.
            return;
        }
        finally
        {
            IsReflecting = false;
        }
    }
}
