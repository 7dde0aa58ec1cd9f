using System.Collections.Generic;

namespace CSharpToPythonLogic;

/// <summary>The conversion keys already applied to the statement being processed, so that none is applied twice.</summary>
internal sealed class ProcessedState
{
    private readonly HashSet<string> _processedKeys = new HashSet<string>();

    /// <summary>Records that the key was applied at the index; false when it already was.</summary>
    public bool MarkProcessed(string key, int index) => _processedKeys.Add(key + "@" + index);
}
