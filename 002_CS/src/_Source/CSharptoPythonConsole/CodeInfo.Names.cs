using System.Text;

/// <summary>
/// The converted files of the console's pipeline (ConversionLogicResultConsole), written by FolderConversion.WriteOutputFiles.
/// </summary>
public sealed partial class CodeInfo
{
    /// <summary>
    /// A converted file: Python code, which is UTF-8 (with a byte order mark as the settings say). The name of the
    /// file without its extension is part of filePath.
    /// </summary>
    public CodeInfo(string code, string fileNameNoExtension, string filePath) : this(code, new UTF8Encoding(EncodingSettings.EmitUtf8Bom), filePath)
    {
    }
}
