using System.Text;

/// <summary>
/// The names the conversion pipeline (ConversionProcess) calls a code file by (TargetLanguageSourceFileInfoConsole).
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
}
