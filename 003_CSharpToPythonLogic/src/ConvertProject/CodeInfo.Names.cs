using System.Text;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The converted files of the console's pipeline (ConversionLogicResultConsole), written by FolderConversion.WriteOutputFiles,
/// and of the desktop's FileSetConverter (ConvertedFile).
/// </summary>
public sealed partial class CodeInfo
{
    /// <summary>
    /// A converted file: Python code, which is UTF-8 (with a byte order mark as the settings say). The second
    /// argument (the file's name without extension, or the path of its source file) is not kept: filePath names the file.
    /// </summary>
    public CodeInfo(string code, string fileNameNoExtension, string filePath) : this(code, new UTF8Encoding(EncodingSettings.EmitUtf8Bom), filePath)
    {
    }
}
