/*
 * Holds process-wide debug logs in static fields: an indented code-path trace, a timing log per
 * snippet and a capped list of project paths. SetLoggingParams switches the timing and
 * project-path logs on or off, and empties each one that is switched off. While a log is off, its
 * Add method records nothing and its text property returns an empty string. The code-path trace is
 * not gated by either flag and is not cleared here.
 */
namespace CSharpToPythonLogic;

public static class DebugProjectPaths
{
    public const int MAX_PATH_COUNT = 50;

    public static bool RecordPerformance { get; private set; }
    public static bool RecordProjectPaths { get; private set; }

    static int currentPathDepth;

    public static void SetLoggingParams(bool recordPerformance, bool recordProjectPaths)
    {
        RecordPerformance = recordPerformance;
        if (!recordPerformance)
            ClearPerformanceRecord();
        RecordProjectPaths = recordProjectPaths;
        if (!recordProjectPaths)
            ClearProjectPathRecord();
    }

    static readonly List<string> currentPath = [];
    /// <summary>
    /// A text starting with '+' raises the depth before it is stored, and one starting with '-'
    /// lowers it after, so a '+' entry and its matching '-' entry get the same indent. Depths 0 and
    /// 1 both get a single four-space indent; deeper levels get TextUtilities.Repeat of the indent
    /// by the depth.
    /// </summary>
    public static void AddCodePath(string text)
    {
        if (text.StartsWith('+'))
            currentPathDepth++;

        if (currentPathDepth > 1)
            currentPath.Add(TextUtilities.Repeat(currentPathDepth, "    ") + text);
        else
            currentPath.Add("    " + text);

        if (text.StartsWith('-'))
            currentPathDepth--;
    }
    /// <summary>
    /// Joins the entries with '\n' and adds no trailing newline; the result is empty when nothing
    /// has been recorded.
    /// </summary>
    public static string LogString
    {
        get
        {
            var sb = "";
            foreach (string convResult in currentPath)
            {
                if (sb.Length > 0)
                    sb += '\n';
                sb += convResult;
            }
            return sb;
        }
    }

    static readonly List<string> performanceLog = [];
    /// <summary>
    /// An empty project name is logged as "snippet"; for example, ("", 12, "x") adds "snippet - x -
    /// 12 ms".
    /// </summary>
    public static void AddPerfLogSnippet(string projName, int duration, string snippet)
    {
        if (RecordPerformance)
            performanceLog.Add((projName.Length > 0 ? projName : "snippet") + " - " + snippet + " - " + duration.ToString() + " ms");
    }

    static readonly List<string> projectPaths = [];
    static string? lastSnippetConversionType = null;
    /// <summary>
    /// Only the label from the latest call is kept in lastSnippetConversionType. The path list
    /// keeps the newest MAX_PATH_COUNT (50) texts: adding the 51st drops the oldest.
    /// </summary>
    public static void AddProjectPath(string text, string snippetType, string snippetName, bool recursiveCall)
    {
        if (RecordProjectPaths)
        {
            if (snippetName.Length > 0)
                lastSnippetConversionType = snippetName + " - " + snippetType + (recursiveCall ? " (recursive)" : "");
            else
                lastSnippetConversionType = "snippet - " + snippetType + (recursiveCall ? " (recursive)" : "");

            projectPaths.Add(text);
            if (projectPaths.Count > MAX_PATH_COUNT)
                projectPaths.RemoveAt(0);
        }
    }
    public static void ClearPerformanceRecord()
    {
        performanceLog.Clear();
    }

    /// <summary>
    /// Each entry is preceded by "\r\n", so a non-empty result starts with a line break.
    /// </summary>
    public static string PerformanceLog
    {
        get
        {
            var result = "";
            if (RecordPerformance)
            {
                if (performanceLog.Count > 0)
                {
                    for (int i = 0; i < performanceLog.Count; i++)
                    {
                        result += "\r\n" + performanceLog[i];
                    }
                }
            }
            return result;
        }
    }
    public static void ClearProjectPathRecord()
    {
        projectPaths.Clear();
    }

    public static string ProjectPath
    {
        get
        {
            var result = "";
            if (RecordProjectPaths)
            {
                if (projectPaths.Count > 0)
                {
                    for (int i = 0; i < projectPaths.Count; i++)
                    {
                        result += "\r\n" + projectPaths[i];
                    }
                    // The label of the last snippet follows the paths only when at least one path
                    // is held.
                    if (lastSnippetConversionType != null)
                        result += "\r\n" + DebugLabels.SnippetConversionPrefix + lastSnippetConversionType;
                }
            }
            return result;
        }
    }
}
