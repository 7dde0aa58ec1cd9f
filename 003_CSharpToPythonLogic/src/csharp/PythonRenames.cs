/// <summary>Which declarations of the converted code get other names in Python, and so need their references renamed.</summary>
internal enum PythonRenames
{
    /// <summary>Every declaration keeps its name.</summary>
    None,

    /// <summary>Only the names that are Python keywords are renamed ("print" becomes "print_").</summary>
    ReservedWords,

    /// <summary>The naming options rename declarations to the Python conventions (snake_case, UPPER_CASE constants).</summary>
    PythonConventions
}
