namespace CSharpToPythonLogic;

/// <summary>
/// The members of <see cref="ConverterOptions"/> under the names the desktop program's dialogs call them by
/// (winDotNetSource, g_DotNetSourceProjectGroupContainer, ProjectGroups, engine, settingBindings).
/// </summary>
public static partial class ConverterOptions
{
    public static bool GroupHasProjects(string groupName) => GroupContainsItems(groupName);
    public static void DeleteProjectGroup(string groupName) => RemoveGroup(groupName);
    public static string ProjectGroupsHelpTopic => ProjectGroupsHelpText;
    public static string g_ProjectGroupHelpMsg => ProjectGroupsHelpText;
    public static bool GroupExists(string groupName) => ProjectGroupsContainsKey(groupName);
    public static void AddGroup(string groupName) => CreateProjectGroup(groupName);
    public static void RenameGroup(string currentName, string newName) => ChangeGroupName(currentName, newName);
    public static void AddProject(string groupName, string sourceProject, string targetFolder) => AddProjectToGroup(groupName, sourceProject, targetFolder);
    public static void DeleteProject(string groupName, string sourceProject) => RemoveProjectFromGroup(groupName, sourceProject);
    public static IReadOnlyList<FolderItem> GetProjects(string groupName) => ProjectGroup(groupName);
    public static bool ContainsSourceProject(string groupName, string sourceProject) => ProjectGroupHasProject(groupName, sourceProject);

    public static IReadOnlyList<string> canned_namespaces => ImportedNamespaces;
    public static IReadOnlyList<string> MetadataReferenceElementsToIgnore => IgnoredAssemblies;

    /// <summary>How the list dialog of the assumed imported namespaces stores its list.</summary>
    public static Action<List<string>> DotNetSourceAssumedNamespaces => SetImportedNamespaces;

    /// <summary>How the list dialog of the ignored assemblies stores its list.</summary>
    public static Action<List<string>> DotNetSourceIgnoredAssemblies => SetIgnoredAssemblies;
}
