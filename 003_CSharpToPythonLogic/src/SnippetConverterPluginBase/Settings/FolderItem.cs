/// <summary>A project of a project conversion group and the folder its conversion is written to.</summary>
public sealed class FolderItem
{
    public string SourceProject { get; }
    public string TargetFolder { get; }

    public FolderItem(string sourceProject, string targetFolder)
    {
        SourceProject = sourceProject;
        TargetFolder = targetFolder;
    }
}
