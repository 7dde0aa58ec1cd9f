using System.Collections.Generic;

/// <summary>
/// Decides which types used in the file being converted need a Python import: those that the code being
/// converted declares in another file (see <see cref="ImportRegistry"/>).
/// </summary>
internal sealed class ImportTracker
{
    private readonly Dictionary<string, bool> _answers = new Dictionary<string, bool>();
    private string _answersFile = "";

    public static ImportTracker Instance { get; } = new ImportTracker();

    private ImportTracker()
    {
    }

    /// <summary>Imports between files are needed when the types come from more than one file.</summary>
    public bool IsEnabled => ImportRegistry.SpansFiles;

    /// <summary>A snippet is converted on its own: it imports nothing from other files.</summary>
    public bool IsSuppressed => ConversionContext.IsSnippetConversion;

    /// <summary>True when the type is declared by the code being converted in another file than the current one.</summary>
    public bool RequiresImport(string typeName)
    {
        if (string.IsNullOrEmpty(typeName))
            return false;
        string sourceName = TypeContext.Instance.SourceName;
        if (_answersFile != sourceName)
        {
            _answers.Clear();
            _answersFile = sourceName;
        }
        if (!_answers.TryGetValue(typeName, out bool required))
        {
            required = ImportRegistry.IsDeclaredElsewhere(typeName, sourceName);
            _answers.Add(typeName, required);
        }
        return required;
    }

    /// <summary>Forgets the answers given so far (the registered types may have changed).</summary>
    public static void Reset()
    {
        Instance._answers.Clear();
        Instance._answersFile = "";
    }
}
