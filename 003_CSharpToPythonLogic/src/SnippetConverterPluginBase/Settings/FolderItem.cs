/// <summary>A project of a project conversion group and the folder its conversion is written to.</summary>
public sealed class FolderItem
{
    public string SourceProject { get; }
    public string TargetFolder { get; }

    /// <summary><see cref="SourceProject"/> as the desktop program names it.</summary>
    public string SourceProjectName => SourceProject;

    public FolderItem(string sourceProject, string targetFolder)
    {
        SourceProject = sourceProject;
        TargetFolder = targetFolder;
    }
}
