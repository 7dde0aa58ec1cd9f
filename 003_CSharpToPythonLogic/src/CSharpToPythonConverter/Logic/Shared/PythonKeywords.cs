namespace CSharpToPythonLogic;

/// <summary>The Python keywords and the Python names the converter writes for C# constructs.</summary>
internal static class PythonKeywords
{
    private static readonly HashSet<string> ReservedNames = new HashSet<string>(StringComparer.Ordinal)
    {
        "False", "None", "True", "and", "as", "assert", "async", "await", "break", "class", "continue", "def", "del",
        "elif", "else", "except", "finally", "for", "from", "global", "if", "import", "in", "is", "lambda", "nonlocal",
        "not", "or", "pass", "raise", "return", "try", "while", "with", "yield"
    };

    public static string None { get; } = "None";
    public static string Tuple { get; } = "tuple";

    /// <summary>The Python keywords: names that cannot be used as Python identifiers.</summary>
    public static IReadOnlyCollection<string> All => ReservedNames;

    /// <summary>True when word is a Python keyword.</summary>
    public static bool IsReserved(string word) => ReservedNames.Contains(word);
}

/// <summary>The reserved words of the target language (Python).</summary>
internal static class ReservedWords
{
    public static bool Contains(string word) => PythonKeywords.IsReserved(word);
}
