/*
 * Converts a set of C# source files into Python output files. The constructor works out one target
 * path per source path, either by mirroring the source tree under the output folder or by using
 * the output folder plus an optional per-file subfolder. Convert then runs each stage over every
 * file before the next stage starts: preparation, four analysis passes, custom string replacement,
 * Python generation and output formatting. Custom replacement can drop flagged files and add
 * generated module files to the same list. Cancellation is checked per file, and the finally block
 * clears the status and releases every file still in the list.
 */
using CSharpToPython;
using global::System.Collections.Generic;
using global::System.IO;
using global::System.Text;
using global::System.Threading.Tasks;
internal sealed class FileSetConverter {
    /// <summary>
    /// Sum of the line counts reported by preparation for each file; only Convert adds to it, so a
    /// second Convert call adds to the first total.
    /// </summary>
    public int LineCount {
        get;
        private set;
    }
    /// <summary>
    /// One entry per source path, in input order; Convert removes dropped files and appends
    /// generated modules, and ContainsTargetPath searches this list.
    /// </summary>
    private readonly List<SourceFileInfo> sourceFiles = new List<SourceFileInfo>();
    public List<ConvertedFile> ConvertedFiles {
        get;
    } = new List<ConvertedFile>();
    /// <summary>
    /// relativeFolders is read by the same index as sourcePaths, and only when mirrorFolders is
    /// false, so it must then hold at least as many entries.
    /// </summary>
    public FileSetConverter(IReadOnlyList<string> sourcePaths, string sourceRoot, string outputFolder, IReadOnlyList<string> relativeFolders, bool mirrorFolders) {
        for (int i = 0; i < sourcePaths.Count; i++) {
            string targetPath;
            if (mirrorFolders) {
                targetPath = TextUtilities.GetMirroredPath(sourcePaths[i], sourceRoot, outputFolder, false, true);
                // Cuts the source extension off by length and appends the target extension, so a
                // path ending in "Foo" plus SourceExtension becomes "Foo" plus TargetExtension.
                targetPath = targetPath.Substring(0, targetPath.Length - Product.SourceExtension.Length) + Product.TargetExtension;
            } else {
                string fileName = Path.GetFileName(sourcePaths[i]);
                string targetFileName = fileName.Substring(0, fileName.Length - Product.SourceExtension.Length) + Product.TargetExtension;
                // A null or empty relative folder puts the file directly in outputFolder.
                if (relativeFolders[i] == null || relativeFolders[i].Length == 0) {
                    targetPath = outputFolder + Path.DirectorySeparatorChar + targetFileName;
                } else {
                    string subfolder = outputFolder + Path.DirectorySeparatorChar + relativeFolders[i];
                    // The subfolder is created at construction time, before any conversion runs
                    // and even if the conversion is later cancelled.
                    if (!Directory.Exists(subfolder)) {
                        Directory.CreateDirectory(subfolder);
                    }
                    targetPath = subfolder + Path.DirectorySeparatorChar + targetFileName;
                }
            }
            sourceFiles.Add(new SourceFileInfo(sourcePaths[i], targetPath));
        }
    }
    /// <summary>
    /// Every file finishes one analysis pass before any file starts the next, and
    /// CodeAnalyzer.Process returns nothing used here, so its effects are kept outside this class.
    /// </summary>
    public async Task Convert() {
        StatusInfo.IsConverting = true;
        try {
            foreach (SourceFileInfo sourceFile in sourceFiles) {
                // Returning here still runs the finally block, leaving ConvertedFiles empty
                // because results are only added in the last loop.
                if (AppCore.IsCancelled) {
                    return;
                }
                StatusInfo.CurrentFile = sourceFile.DisplayName;
                int fileLineCount;
                string text_to_convert = SourcePreprocessor.Prepare(sourceFile.Code, out fileLineCount, false, false, sourceFile.SourceFileName, false);
                LineCount = LineCount + fileLineCount;
                text_to_convert = SourcePreprocessor.Normalize(text_to_convert);
                sourceFile.SetCode(text_to_convert);
            }
            foreach (SourceFileInfo item in sourceFiles) {
                if (AppCore.IsCancelled) {
                    return;
                }
                StatusInfo.CurrentFile = item.DisplayName;
                CodeAnalyzer.Process(item.Code, AnalysisPass.First, false, item.TargetFileName);
            }
            foreach (SourceFileInfo file in sourceFiles) {
                if (AppCore.IsCancelled) {
                    return;
                }
                StatusInfo.CurrentFile = file.DisplayName;
                CodeAnalyzer.Process(file.Code, AnalysisPass.Second, false, file.TargetFileName);
            }
            foreach (SourceFileInfo item in sourceFiles) {
                if (AppCore.IsCancelled) {
                    return;
                }
                StatusInfo.CurrentFile = item.DisplayName;
                CodeAnalyzer.Process(item.Code, AnalysisPass.Third, false, item.TargetFileName);
            }
            foreach (SourceFileInfo item in sourceFiles) {
                if (AppCore.IsCancelled) {
                    return;
                }
                StatusInfo.CurrentFile = item.DisplayName;
                CodeAnalyzer.Process(item.Code, AnalysisPass.Fourth, false, item.TargetFileName);
            }
            Dictionary<string, GeneratedModule> generatedModules = new Dictionary<string, GeneratedModule>();
            bool anyProblem = false;
            List<SourceFileInfo> filesToDrop = new List<SourceFileInfo>();
            // These flags are passed by ref and are not reset between files here, so a true value
            // stays for the remaining files unless Apply itself clears them.
            bool problem_found = false;
            bool reason_for_problem_is_custom_string_replacements = false;
            foreach (SourceFileInfo cs_source_file_info in sourceFiles) {
                string text_to_convert = cs_source_file_info.Code;
                CustomStringReplacer.Apply(ref text_to_convert, Path.GetDirectoryName(cs_source_file_info.TargetPath), cs_source_file_info.SourcePath, generatedModules, ref problem_found, ref reason_for_problem_is_custom_string_replacements);
                if (AppCore.IsCancelled) {
                    return;
                }
                cs_source_file_info.SetCode(text_to_convert);
                if (problem_found) {
                    anyProblem = true;
                }
                if (reason_for_problem_is_custom_string_replacements) {
                    filesToDrop.Add(cs_source_file_info);
                }
            }
            // Generated modules are written out only when some file reported a problem; otherwise
            // they are discarded by the Clear below.
            if (anyProblem) {
                using List<SourceFileInfo>.Enumerator dropEnumerator = filesToDrop.GetEnumerator();
                while (dropEnumerator.MoveNext()) {
                    SourceFileInfo droppedFile = dropEnumerator.Current;
                    droppedFile.Release();
                    sourceFiles.Remove(droppedFile);
                }
                // folder and encoding start as null and are filled by GetCode by ref, so each
                // module's call sees the values left by the previous one; folder.Length requires
                // GetCode to have set a non-null folder.
                string folder = null;
                Encoding encoding = null;

                foreach (string moduleName in generatedModules.Keys) {
                    string code = generatedModules[moduleName].GetCode(moduleName, ref folder, ref encoding);
                    string targetFileName = moduleName + Product.TargetExtension;
                    string targetPath;
                    if (folder.Length <= 0) {
                        targetPath = targetFileName;
                    } else {
                        targetPath = folder + Path.DirectorySeparatorChar + targetFileName;
                    }
                    // On a clash the name gets a copy suffix starting at 2: "Mod" becomes "Mod -
                    // 2" and then "Mod - 3", because the suffix is copyNumber + 1.
                    int copyNumber = 0;
                    while (ContainsTargetPath(targetPath)) {
                        copyNumber++;
                        targetFileName = moduleName + " - " + (copyNumber + 1) + Product.TargetExtension;
                        if (folder.Length <= 0) {
                            targetPath = targetFileName;
                        } else {
                            targetPath = folder + Path.DirectorySeparatorChar + targetFileName;
                        }
                    }
                    // A generated module has no separate source file, so its target path also
                    // serves as its source path.
                    SourceFileInfo moduleFile = new SourceFileInfo(targetPath, targetPath);
                    moduleFile.SetEncoding(encoding);
                    moduleFile.SetCode(code);

                    sourceFiles.Add(moduleFile);
                }
            }
            generatedModules.Clear();
            ConversionState.Reset();
            foreach (SourceFileInfo sourceFile in sourceFiles) {
                if (AppCore.IsCancelled) {
                    return;
                }
                StatusInfo.CurrentFile = sourceFile.DisplayName;
                // This is the only await, so each file hands control back to the caller for about
                // 5 ms before its generation runs.
                await Task.Delay(5);
                string text_to_convert = PythonGenerator.Process(sourceFile.Code, false, false, false, sourceFile.TargetFileName);
                sourceFile.SetCode(text_to_convert);
            }
            foreach (SourceFileInfo sourceFile in sourceFiles) {
                if (AppCore.IsCancelled) {
                    return;
                }
                StatusInfo.CurrentFile = sourceFile.DisplayName;
                // Leading line breaks left by formatting are trimmed before the result is stored.
                string text = OutputFormatter.Process(sourceFile.Code, sourceFile.TargetFileName, false).TrimStart('\n', '\r');
                ConvertedFiles.Add(new ConvertedFile(text, sourceFile.SourcePath, sourceFile.TargetPath));
            }
        } finally {
            StatusInfo.IsConverting = false;
            StatusInfo.CurrentFile = null;
            // Dropped files were already released above, so this releases the kept files and the
            // generated modules.
            foreach (SourceFileInfo sourceFile in sourceFiles) {
                sourceFile.Release();
            }
        }
    }
    /// <summary>
    /// Linear scan with ordinal, case-sensitive string equality against each file's target path.
    /// </summary>
    private bool ContainsTargetPath(string targetPath) {
        foreach (SourceFileInfo sourceFile in sourceFiles) {
            if (sourceFile.TargetPath == targetPath) {
                return true;
            }
        }
        return false;
    }
}
