/// <summary>A .NET shared framework whose assemblies conversion reads: its folder and the assemblies chosen from it.</summary>
public sealed class PackageDefinition
{
    /// <summary>The framework's folder as the options give it: a name under the dotnet "shared" folder ("Microsoft.NETCore.App", maybe with a version folder) or a full path.</summary>
    public string FolderName { get; }
    public IReadOnlyList<string> AssemblyNames { get; }

    public PackageDefinition(string folderName, IReadOnlyList<string> assemblyNames)
    {
        FolderName = folderName;
        AssemblyNames = assemblyNames;
    }
}
