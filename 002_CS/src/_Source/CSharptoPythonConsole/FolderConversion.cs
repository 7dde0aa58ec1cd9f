/*
 * Converts every C# file of a folder tree into a target folder from the console. ConvertFolder
 * validates both folders and resets the counts and the state left by earlier conversions. It
 * collects the source files, runs the detector when it is enabled, and converts the files on a
 * worker thread. It then writes the outputs and remediation files, copies other files and, if set,
 * the originals, and finally prints and records the counts.
 */
using System.Text;

internal static class FolderConversion
{
    /// <summary>
    /// Writes each output with its own path and encoding. ProjectConverter calls this too, after
    /// adding its generated files.
    /// </summary>
    public static void WriteOutputFiles(CodeConverter converter)
    {
        foreach (CodeInfo codeOut in converter.OutputFiles)
        {
            FileHelper.WriteText(codeOut.FilePath, codeOut.Code, codeOut.FileEncoding);
        }
    }

    /// <summary>
    /// Returns true only when the conversion produced at least one file. Invalid input, an empty
    /// folder or a cancel each return false.
    /// </summary>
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

        // Counts and leftover engine state are reset before any file is read, so the summary and
        // the helper classes cover this folder only.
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

        // Other files are gathered before the conversion and copied only after the converted
        // outputs are written.
        FileHelper.CollectOtherFiles(sourceFolder, targetFolder, sourceFolder, targetFolder, otherFileList);

        var codeConverter = new CodeConverter(sourceFiles, sourceFolder, targetFolder, null, true);

        codeConverter.SetProgress(new Progress<string>(ConsoleCommon.SetPass));
        await Task.Run(() => codeConverter.ConvertAsync());

        if (AppCore.Cancelled)
        {
            return false;
        }

        // The count is read before the remediation files join the output list, and the method's
        // result depends on it being above 0.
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

        // The three counts are filled by reference and stored with the source and target folders
        // in the settings history.
        ConversionStats.GetCounts(ref fileCount, ref lineCount, ref issueCount);

        SettingsStore.RecordConversion(sourceFolder, targetFolder, fileCount, lineCount, issueCount);

        return count > 0;
    }
}
