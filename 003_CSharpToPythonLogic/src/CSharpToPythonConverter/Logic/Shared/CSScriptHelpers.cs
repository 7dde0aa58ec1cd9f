using System.IO;

namespace CSharpToPythonLogic;

/// <summary>Whether the code being converted has project type information.</summary>
internal static class CSScriptHelpers
{
    /// <summary>
    /// True when the code is a script (a snippet, or a .csx file) that belongs to no project, so that no project types are
    /// known for it and type names are taken as written.
    /// </summary>
    public static bool IsUncaughtScriptProject
    {
        get
        {
            if (global::ConversionContext.IsSnippetConversion)
                return true;

            string path = global::ConversionContext.Current.CurrentFilePath ?? "";
            return path.Length > 0 && string.Equals(Path.GetExtension(path), ".csx", StringComparison.OrdinalIgnoreCase);
        }
    }
}
