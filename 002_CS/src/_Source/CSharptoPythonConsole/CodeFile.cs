#pragma warning disable

using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.IO;
using CSharpToPythonConsole;
using CSharpToPythonLogic;
using System.Threading.Tasks;

public sealed partial class CodeInfo
{
    public string FilePath
    {
        get;
        private set;
    }
    public Encoding FileEncoding
    {
        get;
        private set;
    }
    public string Code
    {
        get;
        private set;
    }

    public CodeInfo(string code, Encoding encoding, string filePath)
    {
        Code = code;
        FilePath = filePath;
        FileEncoding = encoding;
    }
}

internal static class FolderConversion
{
    public static void WriteOutputFiles(CodeConverter converter)
    {
        foreach (CodeInfo codeOut in converter.OutputFiles)
        {
            FileHelper.WriteText(codeOut.FilePath, codeOut.Code, codeOut.FileEncoding);
        }
    }

    public static async Task<bool> ConvertFolder(string sourceFolder, string targetFolder, bool confirm, bool quiet = false)
    {
        if (sourceFolder.Length == 0)
        {
            Console.WriteLine("No folder was specified for the " + SourceLanguage.Name + " source files.");
            return false;
        }

        if (!Directory.Exists(sourceFolder))
        {
            Console.WriteLine("The " + SourceLanguage.Name + " source folder specified was not found.");
            return false;
        }

        if (!FileHelper.ValidateFolders(targetFolder, sourceFolder, out string err))
        {
            Console.WriteLine(err);
            return false;
        }

        ConversionStats.Reset();
        Dependency.Reset();

        List<string> sourceFiles = new List<string>();

        FileHelper.CollectFiles(sourceFolder, '*' + SourceLanguage.Extension, sourceFiles, false);  // note that the value is an extension 

        if (sourceFiles.Count == 0)
        {
            Console.WriteLine("No " + SourceLanguage.Name + " source files were found in the folder specified.");
            return false;
        }

        var detector = ((ConverterHost)AppServices.Host).Detector;

        detector.Refresh();

        if (detector.IsEnabled)
        {
            await detector.RunAsync();
            if (ConsoleHelper.StatusMessage.Length > 0)
            {
                Console.WriteLine(ConsoleHelper.StatusMessage);
            }
        }

        List<string> otherFileList = new List<string>();

        FileHelper.CollectOtherFiles(sourceFolder, targetFolder, sourceFolder, targetFolder, otherFileList);

        var codeConverter = new CodeConverter(sourceFiles, sourceFolder, targetFolder, null, true);

        codeConverter.SetProgress(new Progress<string>(ConsoleCommon.SetPass));
        await Task.Run(() => codeConverter.ConvertAsync());

        if (AppCore.Cancelled)
        {
            return false;
        }

        int count = codeConverter.ConvertedCount;

        foreach (Remediations.Remediation correction in Remediations.All)
        {
            codeConverter.OutputFiles.Add(new CodeInfo(correction.Content, new UTF8Encoding(SettingsStore.EmitUtf8Bom), Path.Combine(targetFolder, correction.FileName)));
        }

        WriteOutputFiles(codeConverter);

        FileHelper.CopyOtherFiles(targetFolder, otherFileList);


        if (Options.Output.CopyOriginals)
        {
            FileHelper.CopyOriginals(sourceFolder, targetFolder, sourceFiles);
        }

        if (AppCore.ShowNotice)
        {
            Console.WriteLine(ConversionMessages.OutputNotice);
        }

        Console.WriteLine(ConversionStats.Summary);

        int fileCount = 0, lineCount = 0, issueCount = 0;

        ConversionStats.GetCounts(ref fileCount, ref lineCount, ref issueCount);

        SettingsStore.RecordConversion(sourceFolder, targetFolder, fileCount, lineCount, issueCount);

        return count > 0;
    }
}

internal sealed partial class CodeFile
{
    private readonly string tempPath;
    private bool hasTempCode = false;

    public string SourcePath
    {
        get;
    }

    public string TargetPath
    {
        get;
    }
    public string SourceFileName
    {
        get;
    }
    public string TargetFileName
    {
        get;
    }
    public string OriginalSourcePath
    {
        get;
    }
    public Encoding FileEncoding
    {
        get;
        private set;
    }

    public CodeFile(string sourcePath, string targetPath)
    {
        SourcePath = sourcePath;
        OriginalSourcePath = sourcePath;
        TargetPath = targetPath;
        SourceFileName = Path.GetFileName(sourcePath);
        TargetFileName = Path.GetFileName(targetPath);

        int sind = targetPath.LastSeparatorIndex(-1);

        string ext = targetPath.Substring(sind + 1);

        int dot = ext.LastIndexOf('.');

        if (dot > -1)
        {
            tempPath = targetPath.Substring(0, sind + 1) + "ConverterTemp_" + ext.Substring(0, dot) + ".tmp";
		}
    }

    public string Code
    {
        get
        {
            string codeIn;

            if (!hasTempCode)
            {
                FileHelper.ReadText(SourcePath, out codeIn, out var encoding);

                FileEncoding = encoding;
            }
            else if (File.Exists(tempPath))
            {
                FileHelper.ReadText(tempPath, out codeIn);
            }
            else
            {
                codeIn = "";
            }

            return codeIn;
        }
    }

    public void StoreCode(string code)
    {
        hasTempCode = true;

        FileHelper.WriteText(tempPath, code, FileEncoding);
    }

    public void SetEncoding(Encoding encoding)
    {
        FileEncoding = encoding;
    }

    public void DeleteTemp()
    {
        if (File.Exists(tempPath))
        {
            File.Delete(tempPath);
        }
    }
}
