using System.Text;

namespace CSharpToPythonLogic.ConvertProject;

/// <summary>
/// The names the conversion pipelines call a code file by: the console's ConversionProcess (TargetLanguageSourceFileInfoConsole)
/// and the desktop's FileSetConverter (SourceFileInfo).
/// </summary>
internal sealed partial class CodeFile
{
    public string _pythonConversionResult => Code;

    public void _SetPythonConversionResult(string code) => StoreCode(code);

    public void _SetEncoding(Encoding encoding) => SetEncoding(encoding);

    public void _CleanBackupFile() => DeleteTemp();

    public string _filePath => TargetPath;

    public string _filenameWithExtension => SourceFileName;

    public string _conversionSourceName => SourceFileName;

    public string _conversionTargetName => TargetFileName;

    public string _filenameNoExtension => Path.GetFileNameWithoutExtension(TargetPath);

    public void SetCode(string code) => StoreCode(code);

    public void Release() => DeleteTemp();

    /// <summary>The file as a progress display names it.</summary>
    public string DisplayName => SourceFileName;
}
