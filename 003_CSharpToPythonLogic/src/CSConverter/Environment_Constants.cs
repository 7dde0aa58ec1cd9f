/// <summary>Facts of the conversion environment that the helper and main passes test.</summary>
internal static class Environment_Constants
{
    /// <summary>True when the output is a Python script (a main function is added to run it).</summary>
    public static bool IsPythonScript => ProductFileType.TargetIsPython;

    /// <summary>The namespace of the file being converted, cleared when the main pass ends.</summary>
    public static string NameSpaceString { get; set; } = "";
}
