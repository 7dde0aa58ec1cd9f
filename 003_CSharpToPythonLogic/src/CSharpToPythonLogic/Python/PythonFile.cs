/*
 * Pairs a content string with its original path, both fixed at construction.
 */
using System.Collections.Generic;

public class PythonFile
{
    public string Content { get; }
    public string OriginalPath { get; }
    /// <summary>
    /// Starts empty; the reference cannot be replaced, but callers can still add entries.
    /// </summary>
    public List<string> RequiredImports { get; } = new List<string>();

    public PythonFile(string content, string originalPath)
    {
        Content = content;
        OriginalPath = originalPath;
    }
}
