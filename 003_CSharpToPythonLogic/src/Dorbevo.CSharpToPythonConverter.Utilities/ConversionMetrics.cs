using System.IO;
using System.Text;

/// <summary>
/// What the main pass knows about the unit it converts: its name (the source file, or "" for a snippet), whether the
/// pass only parses declarations, and the class that holds the unit's Main method.
/// </summary>
internal sealed class ConversionMetrics
{
    public static ConversionMetrics Instance { get; } = new ConversionMetrics();

    private string unitName = "";
    private bool headerParse;

    /// <summary>
    /// Starts a pass over the unit <paramref name="uniqueID"/>; returns whether the previous pass only parsed declarations.
    /// </summary>
    public bool IsHeaderParse(bool isHeaderParse, string uniqueID)
    {
        bool previous = headerParse;
        headerParse = isHeaderParse;
        // The unit name is replaced on every call; null becomes "".
        unitName = uniqueID ?? "";
        return previous;
    }

    /// <summary>
    /// The unit's name as a Python identifier (the file name without its extension), or "" for a snippet.
    /// </summary>
    public string GetCodeSnippetName()
    {
        // An empty unit name gives "" here and so "" as the result.
        string name = Path.GetFileNameWithoutExtension(unitName);
        StringBuilder identifier = new StringBuilder(name.Length);
        foreach (char character in name)
        {
            // Every character but a letter, digit or '_' becomes '_', one for one: "my-file.cs"
            // gives "my_file".
            identifier.Append(char.IsLetterOrDigit(character) || character == '_' ? character : '_');
        }
        if (identifier.Length > 0 && char.IsDigit(identifier[0]))
        {
            // A leading digit gets '_' in front: "3d.cs" gives "_3d".
            identifier.Insert(0, '_');
        }
        return identifier.ToString();
    }

    /// <summary>
    /// The class the main pass is in, which holds the Main method when the main function is generated: its full name,
    /// the path of the nested classes that its namespace and outer types become.
    /// </summary>
    public string CodeSnippetClassName => TypeContext._g2258.FullTypeName;
}
