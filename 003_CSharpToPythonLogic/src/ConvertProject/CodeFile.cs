/*
 * Tracks one file through conversion: CodeFile reads the source code on first access, and after
 * StoreCode it keeps intermediate code in a temp file beside the target, which later Code reads
 * return until DeleteTemp removes it. CodeInfo only carries a code string with its encoding and
 * path.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.IO;
using CSharpToPythonConsole;
using CSharpToPythonLogic;
using System.Threading.Tasks;

namespace CSharpToPythonLogic.ConvertProject;

using FileHelper = ApplicationConsoleCommon;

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

internal sealed partial class CodeFile
{
    /// <summary>
    /// Temp file path derived from the target path; it is assigned only when the target's final
    /// segment contains a dot.
    /// </summary>
    private readonly string tempPath;
    /// <summary>
    /// Switches Code from reading the source file to reading the temp file; only StoreCode sets it.
    /// </summary>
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
            // Example: for target "out/a.py" with sind at the '/' (3), ext is "a.py", dot is 1 and
            // the temp path becomes "out/ConverterTemp_a.tmp".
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
                // Only a source read records the encoding, so StoreCode writes the temp file in
                // the source's encoding unless SetEncoding replaced it.
                FileHelper.ReadText(SourcePath, out codeIn, out var encoding);

                FileEncoding = encoding;
            }
            else if (File.Exists(tempPath))
            {
                FileHelper.ReadText(tempPath, out codeIn);
            }
            else
            {
                // Temp code was stored but its file is gone, for example after DeleteTemp, so
                // empty text is returned.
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
