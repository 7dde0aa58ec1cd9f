/// <summary>
/// Immutable pair of a package name and a project file path, set only through the constructor.
/// </summary>
public class PythonPackage
{
    public string PackageName { get; }
    public string ProjectFilePath { get; }

    public PythonPackage(string packageName, string projectFilePath)
    {
        PackageName = packageName;
        ProjectFilePath = projectFilePath;
    }
}
