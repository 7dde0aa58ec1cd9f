/*
 * File-system helpers for a conversion run: validating and creating the output folder, mirroring a
 * source tree into a target tree, reading source files while detecting their encoding, writing
 * converted text back in that encoding, and removing folders left without files. ReadFile reports
 * the encoding it detected so that WriteFile and AppendFile can reuse it; both writers apply the
 * Unix line-ending option on the way out. CopyUnconvertedFiles walks the tree with
 * GetFilesRecursive, filters it with IsIdeSupportFile and copies with CopyFile. IdeFolderPatterns
 * is shared by IsIdeSupportFile and by the skipIdeFolders option of GetFilesRecursive. The
 * remaining methods are standalone path-string utilities.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CSharpToPythonLogic.ConvertProject
{
    static partial class ApplicationConsoleCommon
    {
        /// <summary>
        /// Returns false with a message for an empty target, a target equal to the source, or a
        /// target nested inside the source. Otherwise it creates a missing target folder, so a true
        /// result means the folder exists. An empty sourceFolder skips both source checks.
        /// </summary>
        public static bool ValidateTargetFolder(string targetFolder, string sourceFolder, out string errorMessage) {
            errorMessage = "";
            if (targetFolder.Length == 0) {
                errorMessage = "A folder was not selected for the converted files.";
                return false;
            }
            if (sourceFolder.Length > 0) {
                // This equality test is ordinal and case-sensitive, while the nesting test below
                // ignores case.
                if (targetFolder == sourceFolder) {
                    errorMessage = "The target folder cannot be the same as the " + LanguageStringData.SourceDescription + " folder.";
                    return false;
                }
                // Appending the separator keeps sibling folders apart. With source C:\src on
                // Windows, the target C:\src\out is rejected, but C:\src2 is accepted because it
                // does not start with C:\src\.
                if (StringHelper.StartsWithIgnoreCase(targetFolder, sourceFolder + Path.DirectorySeparatorChar)) {
                    errorMessage = "The target folder cannot be within the " + LanguageStringData.SourceDescription + " folder.";
                    return false;
                }
            }
            if (!Directory.Exists(targetFolder)) {
                // Any exception from creating the folder is turned into the error message and
                // false, rather than being thrown.
                try {
                    Directory.CreateDirectory(targetFolder);
                } catch (Exception ex) {
                    errorMessage = "The target folder specified could not be created. Exception: " + ex.Message;
                    return false;
                }
            }
            return true;
        }

        // - This method does not copy IDE support files.

        public static void CopyUnconvertedFiles(string sourceFolder, string targetFolder, List<string> excludedFiles) {
            // Copies every file under sourceFolder that is neither in excludedFiles (compared
            // without case) nor an IDE support file to the matching place under targetFolder,
            // creating folders as needed.
            List<string> originalFilenames = new List<string>();
            GetFilesRecursive(sourceFolder, "*.*", originalFilenames);
            for (int i = 0; i < originalFilenames.Count; i++) {
                string filename = originalFilenames[i];
                if (!StringCollectionHelper.ContainsIgnoreCase(excludedFiles, filename) && !IsIdeSupportFile(filename)) {
                    // The target path comes from StringUtilities.ReplaceFirst on the source folder
                    // text. When that leaves the path unchanged (compared without case), the copy
                    // would land on the file itself, so the file is skipped.
                    string newFilename = StringUtilities.ReplaceFirst(filename, sourceFolder, targetFolder, false, true);
                    if (StringHelper.EqualsIgnoreCase(newFilename, originalFilenames[i])) {
                        continue; // original pathname is same as converted pathname - don't make a copy of the original file.
                    }
                    FileInfo fileInfo = new FileInfo(newFilename);
                    // Directory.Create returns without error when the folder already exists, so
                    // calling it for every file is fine.
                    fileInfo.Directory.Create(); // create directory
                    CopyFile(filename, newFilename);
                }
            }
        }
        #region Read file methods

        public static void ReadFile(string path, out string content, out Encoding encoding) {
            // The code page from settings is only a fallback. Because
            // detectEncodingFromByteOrderMarks is true, a byte order mark in the file overrides
            // it.
            using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding(ProgrammingLanguageAppSettings.DefaultCodePage), true)) {
                content = sr.ReadToEnd();
                // CurrentEncoding is read after ReadToEnd because detection happens on the first
                // read. Read any earlier, it would still report the fallback encoding.
                encoding = sr.CurrentEncoding;
            }
        }

        public static void ReadFile(string path, out string content) {
            using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding(ProgrammingLanguageAppSettings.DefaultCodePage), true)) {
                content = sr.ReadToEnd();
            }
        }

        #endregion

        #region Write file methods

        public static void WriteFile(string path, string write_content, Encoding encoding) {
            Encoding writeEncoding;
            if (File.Exists(path)) {
                FileInfo existingFileInfo = new FileInfo(path);
                // A read-only target is made writable and deleted first, because StreamWriter
                // cannot open a read-only file for writing.
                if (existingFileInfo.IsReadOnly) {
                    existingFileInfo.IsReadOnly = false;
                    File.Delete(path);
                }
            } else {
                // Check to make sure the directory exists...
                string filePath = Path.GetDirectoryName(path);
                // For a new file, the parent folder is created first so that the StreamWriter
                // constructor does not fail on a missing directory.
                if (!Directory.Exists(filePath)) {
                    Directory.CreateDirectory(filePath);
                }
            }
            // Code page 65001 is UTF-8. It is replaced by a new UTF8Encoding, so whether a byte
            // order mark is written follows the WriteUtf8Bom setting rather than the encoding the
            // file was read with. Other encodings are used as given.
            if (encoding.CodePage == 65001) {
                writeEncoding = new UTF8Encoding(ProgrammingLanguageAppSettings.WriteUtf8Bom);
            } else {
                writeEncoding = encoding;
            }
            using (StreamWriter sw = new StreamWriter(path, false, writeEncoding)) {
                // Only CRLF pairs become LF; a lone CR or LF is left as it is. The StreamWriter
                // was opened with append false, so an existing file is truncated and fully
                // replaced.
                if (global::Options.Current.UseUnixLineEndings) {
                    write_content = StringUtilities.ReplaceAll(write_content, "\r\n", "\n", true, true);
                }
                sw.Write(write_content);
            }
        }

        // - Uses the encoding that the input/source file specified/was encoded with.
        public static void AppendFile(string path, string append_content, Encoding encoding) {
            Encoding writeEncoding;
            // Uses the same encoding and line-ending handling as WriteFile, but with append true.
            // Unlike WriteFile, it neither clears a read-only flag nor creates a missing folder,
            // so in those cases the StreamWriter constructor throws.
            if (encoding.CodePage == 65001) {
                writeEncoding = new UTF8Encoding(ProgrammingLanguageAppSettings.WriteUtf8Bom);
            } else {
                writeEncoding = encoding;
            }
            using (StreamWriter sw = new StreamWriter(path, true, writeEncoding)) {
                if (global::Options.Current.UseUnixLineEndings) {
                    append_content = StringUtilities.ReplaceAll(append_content, "\r\n", "\n", true, true);
                }
                sw.Write(append_content);
            }
        }
        #endregion

        #region Copy/paste file methods

        public static void CopyFile(string original, string target) {
            // Returns silently, copying nothing, for an empty name, identical strings, a missing
            // source, or two strings that resolve to the same full path, such as a relative and an
            // absolute form of one file.
            if (original.Length == 0 || target.Length == 0 || original == target) {
                return;
            }
            if (!File.Exists(original)) {
                return;
            }
            if (Path.GetFullPath(original) == Path.GetFullPath(target)) {
                return;
            }
            if (File.Exists(target)) {

                FileInfo fileInfo = new FileInfo(target);
                // File.Copy with overwrite still fails on a read-only destination, so the flag is
                // cleared and the file removed first.
                if (fileInfo.IsReadOnly) {
                    fileInfo.IsReadOnly = false;
                    File.Delete(target);
                }
            }
            File.Copy(original, target, true);
        }

        /// <summary>
        /// Copies the files of a folder first, then recurses into each subfolder, creating target
        /// folders on the way and overwriting existing files. It returns without copying when
        /// either path is empty, when both are the same string, or when the source folder does not
        /// exist.
        /// </summary>
        public static void CopyFolderAndContents(string sourceFolder, string targetFolder, List<string> excludedExtensions = null) {
            if (sourceFolder.Length == 0 || targetFolder.Length == 0 || sourceFolder == targetFolder) {
                return;
            }
            if (!Directory.Exists(sourceFolder)) {
                return;
            }
            if (!Directory.Exists(targetFolder)) {
                Directory.CreateDirectory(targetFolder);
            }
            foreach (string file in Directory.GetFiles(sourceFolder)) {
                string targetPath = Path.Combine(targetFolder, Path.GetFileName(file));
                if (File.Exists(targetPath)) {
                    FileInfo fileInfo = new FileInfo(targetPath);
                    if (fileInfo.IsReadOnly) {
                        fileInfo.IsReadOnly = false;
                        File.Delete(targetPath);
                    }
                }
                if (excludedExtensions != null) {
                    FileInfo originalFileInfo = new FileInfo(file);
                    // FileInfo.Extension includes the dot, and List.Contains is case-sensitive, so
                    // an entry ".pdb" skips a.pdb but not a.PDB.
                    if (!excludedExtensions.Contains(originalFileInfo.Extension)) {
                        File.Copy(file, targetPath, true);
                    }
                } else {
                    File.Copy(file, targetPath, true);
                }
            }
            foreach (string directory in Directory.GetDirectories(sourceFolder)) {
                string directoryCopyTargetPath = Path.Combine(targetFolder, Path.GetFileName(directory));
                // recursively copy the sub-folder:
                CopyFolderAndContents(directory, directoryCopyTargetPath, excludedExtensions);
            }
        }

        #endregion

        /// <summary>
        /// Appends to the caller's list without clearing it: first the matching files of this
        /// folder, then each subfolder depth-first. A missing folder adds nothing.
        /// </summary>
        public static void GetFilesRecursive(string folder, string searchPattern, List<string> files, bool skipIdeFolders = false) {
            if (Directory.Exists(folder)) {
                string[] foundFiles = Directory.GetFiles(folder, searchPattern);
                files.AddRange(foundFiles);
                string[] directories = Directory.GetDirectories(folder);
                for(int i=0;i<directories.Length;i++) {
                    // The subfolder path gets a trailing separator so that ...\proj\bin becomes
                    // ...\proj\bin\ and matches \bin\. Only subfolders are filtered; the starting
                    // folder itself never is.
                    if (!skipIdeFolders || (skipIdeFolders && !StringHelper.ContainsAnyIgnoreCase(directories[i] + Path.DirectorySeparatorChar, IdeFolderPatterns))) {
                        GetFilesRecursive(directories[i], searchPattern, files, skipIdeFolders);
                    }
                }
            }
        }

        /// <summary>
        /// A depth-first search that checks a folder before its subfolders and stops at the first
        /// hit. foundPath is empty when the method returns false, since every call resets it before
        /// searching.
        /// </summary>
        public static bool FindFile(string folder, string fileName, out string foundPath) {
            foundPath = "";
            if (Directory.Exists(folder)) {
                string targetFile = folder + Path.DirectorySeparatorChar + fileName;
                if (File.Exists(targetFile)) {
                    foundPath = targetFile;
                    return true;
                }
                foreach (string directory in Directory.GetDirectories(folder)) {
                    if (FindFile(directory, fileName, out foundPath)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first folder that holds a match, without enumerating the rest of the tree.
        /// </summary>
        public static bool ContainsFileMatching(string folder, string searchPattern) {
            if (Directory.Exists(folder)) {
                string[] filenames = Directory.GetFiles(folder, searchPattern);
                if (filenames.Length > 0) {
                    return true;
                }
                foreach (string directory in Directory.GetDirectories(folder)) {
                    if (ContainsFileMatching(directory, searchPattern)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Only the top-level target comes from the target parameter. Every deeper target is
        /// derived by text replacement on the source path, so oldText must match the source prefix
        /// for the tree to land under target.
        /// </summary>
        public static void CreateFolderStructure(string source, string target, string oldText, string newText) {
            if (!Directory.Exists(target)) {
                Directory.CreateDirectory(target);
            }
            string[] directories =  Directory.GetDirectories(source);
            for(int i=0;i< directories.Length; i++) {
                // string.Replace is case-sensitive and replaces every occurrence. With oldText
                // C:\src and newText C:\out, the subfolder C:\src\a maps to C:\out\a.
                string subSource = directories[i].Replace(oldText, newText);
                CreateFolderStructure(directories[i], subSource, oldText, newText); // recursively call this method to handle all sub-directories
            }
        }

        // The list will contain only the directory names created, not existing ones.
        public static void CreateFolderStructure(string source, string target, string oldText, string newText, List<string> createdFolders) {
            // A folder is added only when this call creates it, so the list can later be given to
            // DeleteEmptyFolders(folder, list) without touching folders that already existed.
            if (!Directory.Exists(target)) {
                Directory.CreateDirectory(target);
                createdFolders.Add(target);
            }
            string[] directories = Directory.GetDirectories(source);
            for (int i = 0; i < directories.Length; i++) {
                string subSource = directories[i].Replace(oldText, newText);
                CreateFolderStructure(directories[i], subSource, oldText, newText, createdFolders); // recursively call this method to handle all sub-directories
            }
        }

        public static void DeleteEmptyFolders(string folder) {
            if (Directory.Exists(folder)) {
                // A folder with no files anywhere below it is deleted in one call together with
                // all its empty subfolders. Otherwise each child is checked in turn. Errors during
                // deletion are swallowed, so the folder may remain.
                if (Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories).Length == 0) {
                    try {
                        Directory.Delete(folder, true);
                    } catch { }
                } else {
                    foreach (string subDirectory in Directory.GetDirectories(folder)) {
                        DeleteEmptyFolders(subDirectory);
                    }
                }
            }
        }

        // - Only deletes empty directories that are contained in the list.

        public static void DeleteEmptyFolders(string folder, List<string> foldersToDelete) {
            if (Directory.Exists(folder)) {
                if (Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories).Length == 0) {
                    // Contains is an exact, case-sensitive match against the paths
                    // Directory.GetDirectories produces. A file-free folder that is not listed is
                    // left in place and its subfolders are not visited, even listed ones. A listed
                    // folder is removed with everything below it.
                    if (foldersToDelete.Contains(folder)) {
                        try {
                            Directory.Delete(folder, true);
                        } catch { }
                    }
                } else {
                    foreach (string subDirectory in Directory.GetDirectories(folder)) {
                        DeleteEmptyFolders(subDirectory, foldersToDelete);
                    }
                }
            }
        }

        // - This method returns a relative path for the input 'toPath' relative to the specified input 'fromPath'.
        public static string GetRelativePath(string fromPath, string toPath) {
            // A null or empty path on either side gives an empty string. Both paths must be
            // absolute, since the Uri constructor throws UriFormatException on a relative path.
            if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath)) {
                return "";
            }
            // The trailing separator makes Uri treat the path as a folder. Without it,
            // MakeRelativeUri would work from the parent folder. Example: from C:\a\b to
            // C:\a\c\d.cs gives ../c/d.cs, which the step below turns into ..\c\d.cs.
            Uri fromUri = new Uri(AppendDirectorySeparator(fromPath));
            Uri toUri = new Uri(AppendDirectorySeparator(toPath));

            if (fromUri.Scheme != toUri.Scheme) {
                return toPath; // path can't be made relative.
            }

            // MakeRelativeUri returns escaped text, so sequences such as %20 are turned back into
            // characters.
            string relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());

            // File URIs use forward slashes; they are switched to the platform separator only for
            // the file scheme.
            if (StringHelper.EqualsIgnoreCase(toUri.Scheme, Uri.UriSchemeFile)) {
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }
            return relativePath;
        }

        private static string AppendDirectorySeparator(string path) {
            // A path is left as it is when it already ends with the separator, or when it has an
            // extension and no folder by that name exists, so C:\a\b.cs is treated as a file. An
            // absent folder named like lib.v2 is also treated as a file. Otherwise the separator
            // is appended.
            return (Path.HasExtension(path) == true && !Directory.Exists(path) || path.EndsWith(Path.DirectorySeparatorChar)) == true ? path : path + Path.DirectorySeparatorChar;
        }

        #region File and folder path helper methods

        /// <summary>
        /// After separators are normalised, a rooted relativePath is returned unchanged.
        /// </summary>
        public static string ResolveRelativePath(string basePath, string relativePath) {
            basePath = basePath.Replace('/', Path.DirectorySeparatorChar);
            relativePath = relativePath.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
            if (Path.IsPathRooted(relativePath)) {
                return relativePath;
            }
            string fullPath = basePath;
            // Each pass drops the first three characters of relativePath and moves fullPath up one
            // folder. Base C:\a\b\c with ..\..\x.cs gives C:\a\b, then C:\a, and finally
            // C:\a\x.cs.
            while (StringHelper.IndexOfIgnoreCase(relativePath, ".." + Path.DirectorySeparatorChar, 0) > -1) {
                if (relativePath == "..") {
                    relativePath = ""; // strip the '..' portion from the path
                } else {
                    relativePath = relativePath.Substring((".." + Path.DirectorySeparatorChar).Length); // strip the '..' portion from the path
                }
                DirectoryInfo parentDirectory;
                if (fullPath.Length == 0) {
                    parentDirectory = Directory.GetParent(basePath);
                } else {
                    parentDirectory = Directory.GetParent(fullPath);
                }
                // At a root, GetParent returns null and fullPath stays where it is, so extra ".."
                // segments are absorbed.
                if (parentDirectory != null) {
                    fullPath = parentDirectory.FullName;
                }
            }
            if (relativePath.Length == 0) {
                return fullPath;
            }
            return fullPath + Path.DirectorySeparatorChar + relativePath;
        }

        /// <summary>
        /// Returns the text after the index StringHelper.LastIndexOfPeriod reports, excluding that
        /// character, or an empty string when it reports -1.
        /// </summary>
        public static string GetFileExtension(string path) {
            int index = StringHelper.LastIndexOfPeriod(path, -1);
            if (index == -1) {
                return ""; // no file ext
            } else {
                return path.Substring(index + 1);
            }
        }

        /// <summary>
        /// Keeps the text before that same index, or the whole path when -1 is reported.
        /// </summary>
        public static string RemoveFileExtension(string path) {
            int index = StringHelper.LastIndexOfPeriod(path, -1);
            if (index == -1) {
                return path; // no file ext
            } else {
                return path.Substring(0, index);
            }
        }


        /// <summary>
        /// For each path, returns the segments that follow the leading segments the two paths
        /// share. Each result starts with a separator, and every segment is followed by one. Paths
        /// equal when case is ignored, or a path0 with neither \ nor /, give two empty strings.
        /// </summary>
        public static void GetDivergentPaths(string path0, string path1, out string remainingPath0, out string remainingPath1) {
            remainingPath0 = "";
            remainingPath1 = "";

            if (StringHelper.EqualsIgnoreCase(path0, path1)) {
                return;
            }

            char delimiter = '\0';
            // The delimiter is taken from path0 only, with backslash winning. path1 is split on
            // the same character, so a path1 that uses the other separator stays one segment.
            if (path0.IndexOf('\\') > -1) {
                delimiter = '\\';
            } else if (path0.IndexOf('/') > -1) {
                delimiter = '/';
            }
            if (delimiter != '\0') {
                List<string> pathParts0 = StringUtilities.SplitToList(path0, delimiter, false);
                List<string> pathParts1 = StringUtilities.SplitToList(path1, delimiter, false);

                remainingPath0 = Path.DirectorySeparatorChar.ToString(); // this is needed for the next loop (need the dir separator after the first dir in the path for the relative path)
                remainingPath1 = Path.DirectorySeparatorChar.ToString(); // this is needed for the next loop (need the dir separator after the first dir in the path for the relative path)

                // Segments are compared case-sensitively. With segments [C:, a, b] and [C:, a, c,
                // d], the first difference is at index 2, giving \b\ and \c\d\. If path0 runs out
                // first, remainingPath0 stays a lone separator and path1's extra segments fill
                // remainingPath1; if path1 runs out first, the reverse happens.
                for (int i = 0; i < pathParts0.Count; i++) {
                    if (i == pathParts1.Count) {
                        // start appending the path representing the END of pathParts0
                        for (int j = i; j < pathParts0.Count; j++) {

                            remainingPath0 += pathParts0[j] + Path.DirectorySeparatorChar;
                        }
                        break; // finished with function
                    } else if (pathParts0[i] != pathParts1[i]) {
                        // start appending the path representing the END of pathParts0
                        for (int j = i; j < pathParts0.Count; j++) {
                            remainingPath0 += pathParts0[j] + Path.DirectorySeparatorChar;
                        }
                        for (int j = i; j < pathParts1.Count; j++) {
                            remainingPath1 += pathParts1[j] + Path.DirectorySeparatorChar;
                        }
                        break; // finished with function
                    } else if (i == pathParts0.Count - 1) {
                        if (i < pathParts1.Count - 1) {
                            // pathParts1 must have moved inside the first path loop...
                            for (int j = i + 1; j < pathParts1.Count; j++) {
                                remainingPath1 += pathParts1[j] + Path.DirectorySeparatorChar;
                            }
                        }
                        break; // finished with function
                    }
                }
            }
        }

        /// <summary>
        /// Compares two strings of the form prefix:rest. The result is false when either string
        /// lacks a colon, when the trimmed prefixes differ even ignoring case, or when either
        /// string has nothing after its colon.
        /// </summary>
        public static bool ComparePathSpecifications(string source, string comparesTo) {
            int index = source.IndexOf(':');
            int comparesToIndex = comparesTo.IndexOf(':');
            if (index == -1 || comparesToIndex == -1) {
                return false;
            }
            string sourceDriveLetterOrServerNameOrUNCPath = source.Substring(0, index).Trim();
            string comparesToDriveLetterOrServerNameOrUNCPath = comparesTo.Substring(0, comparesToIndex).Trim();
            if (!StringHelper.EqualsIgnoreCase(sourceDriveLetterOrServerNameOrUNCPath, comparesToDriveLetterOrServerNameOrUNCPath)) {
                return false;
            }
            if (index + 1 == source.Length && comparesToIndex + 1 == comparesTo.Length) { // empty portion paths - '' ''
                return false;
            }
            if (index + 1 == source.Length || comparesToIndex + 1 == comparesTo.Length) { // one empty portion path - '...' ''
                return false;
            }
            string sourcePortion = source.Substring(index + 1).TrimStart();
            string comparesToPortion = comparesTo.Substring(comparesToIndex + 1).TrimStart();
            // After leading whitespace is trimmed, each rest must contain at least one whitespace
            // character, that is, two tokens, or the result is false.
            int sourceDelimIndex = StringHelper.IndexOfWhitespace(sourcePortion, 0);
            int comparesToDelimIndex = StringHelper.IndexOfWhitespace(comparesToPortion, 0);
            if (sourceDelimIndex == -1 || comparesToDelimIndex == -1) {
                return false;
            }
            int sourceIndexNext = StringHelper.IndexOfWhitespace(sourcePortion, sourceDelimIndex + 1);
            int comparesToIndexNext = StringHelper.IndexOfWhitespace(comparesToPortion, comparesToDelimIndex + 1);
            // When neither rest has a second whitespace, the result is true without comparing
            // tokens; when only one does, it is false.
            if (sourceIndexNext == -1 && comparesToIndexNext == -1) {
                return true;
            }
            if (sourceIndexNext == -1 || comparesToIndexNext == -1) {
                return false;
            }
            // The text up to the second whitespace is compared ignoring case. For "X: a b c" and
            // "x: A B d", this compares "a b" with "A B", so they match.
            string sourcePath1 = sourcePortion.Substring(0, sourceIndexNext).Trim();
            string comparesToPath1 = comparesToPortion.Substring(0, comparesToIndexNext).Trim();
            if (StringHelper.EqualsIgnoreCase(sourcePath1, comparesToPath1)) {
                return true;
            }
            return false;
        }

        #endregion

        #region Path/file name methods

        /// <summary>
        /// Each pattern is bracketed by separators so only whole folder names match: \bin\ matches
        /// C:\p\bin\x.dll but not C:\p\binary\x.dll. Both separator styles are listed so that paths
        /// in either form are caught.
        /// </summary>
        private static IReadOnlyList<string> IdeFolderPatterns { get; } = ["\\bin\\", "\\obj\\", "\\.vs\\", "/bin/", "/obj/", "/.vs/"];

        /// <summary>
        /// Returns true for a path under a bin, obj or .vs folder, for the project-file extension
        /// or any of the other listed extensions (compared ignoring case), for any path
        /// ConversionEnvironment.ProjectHandler excludes, and for Application.myapp when the source
        /// is Visual Basic.
        /// </summary>
        public static bool IsIdeSupportFile(string path) {
            if (StringHelper.ContainsAnyIgnoreCase(path, IdeFolderPatterns)) {
                return true;
            }
            FileInfo fileInfo = new FileInfo(path);
            string extension = fileInfo.Extension;
            if ((StringHelper.EqualsIgnoreCase(extension, LanguageStringData.ProjectFileExtension) || StringHelper.EqualsIgnoreCase(extension, ".sln") || StringHelper.EqualsIgnoreCase(extension, ".suo") || 
                StringHelper.EqualsIgnoreCase(extension, ".projitems") || StringHelper.EqualsIgnoreCase(extension, ".pdb") || StringHelper.EqualsIgnoreCase(extension, ".shproj") || StringHelper.EqualsIgnoreCase(extension, ".user"))) {
                return true;
            }
            if (ConversionEnvironment.ProjectHandler.IsExcludedFile(path)) {
                return true;
            }
            if (LanguageStringData.IsVisualBasicSource && StringHelper.EndsWithIgnoreCase(path, "Application.myapp")) {
                return true;
            }
            return false;
        }

        #endregion
    }
}
