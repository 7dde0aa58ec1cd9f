/// <summary>A .NET SDK whose assemblies are reflected for snippet and folder conversions: its name, its shared framework folder and the chosen assemblies.</summary>
public sealed class DotnetCoreSdkData
{
    /// <summary>The SDK name ("Microsoft.NET.Sdk").</summary>
    public string Name { get; }

    /// <summary>The shared framework folder of the SDK under dotnet/shared ("Microsoft.NETCore.App").</summary>
    public string FolderName { get; }

    /// <summary>The names of the assemblies of the SDK that are reflected.</summary>
    public List<string> Assemblies { get; } = new List<string>();

    public DotnetCoreSdkData(string name, string folderName)
    {
        Name = name;
        FolderName = folderName;
    }

    /// <summary><see cref="Name"/> as the desktop program names it.</summary>
    public string Copyright_LorriVik_g1816 => Name;

    /// <summary><see cref="FolderName"/> as the desktop program names it.</summary>
    public string _g1817 => FolderName;

    /// <summary><see cref="Assemblies"/> as the desktop program names it.</summary>
    public List<string> SelectedAssemblies => Assemblies;
}
