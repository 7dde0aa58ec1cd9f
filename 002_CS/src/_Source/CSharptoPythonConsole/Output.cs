namespace Options;

/// <summary>
/// The output options of the console's folder conversion, kept in ConverterOptions like the others (an options file
/// sets them).
/// </summary>
internal static class Output
{
    private const string CopyOriginalsKey = "copy_original_files";

    /// <summary>Copy the files of the source folder that are not converted (all but its C# files and IDE files) into the target folder.</summary>
    public static bool CopyOriginals
    {
        get => ConverterOptions.GetOption(CopyOriginalsKey, false);
        set => ConverterOptions.PutOption(CopyOriginalsKey, value);
    }
}
