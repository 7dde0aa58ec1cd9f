/*
 * Finds, caches and creates the per-user company and product folders, and wraps the text reads and
 * writes done there. CompanyFolder tries the roaming, then the local, then the all-users
 * application data folder, and the first one that gives a path wins. ProductFolder places the
 * product name under that folder. Each getter stores its first non-null result in a static field
 * and returns it on later calls without looking again. Reads detect a byte-order mark, and writes
 * use whatever encoding the caller passes.
 */
using System;
using System.IO;
using System.Text;

namespace CSharpToPythonLogic
{
    // The per-user folder where both programs keep their settings (ElnoRio), options and log, and the reads and writes of those files.
    internal static class ProductDataFolder
    {
        /// <summary>
        /// Both stay null until resolved. A null result is not cached, so a failed lookup is tried
        /// again on the next get.
        /// </summary>
        static string companyFolder;
        static string productFolder;
        public static string CompanyFolder {
            get {
                if (companyFolder != null) {
                    return companyFolder;
                }
                string companyName = AppCore.CompanyName + " Inc";
                bool unableToDetermineFolderPath= false;
                // SpecialFolderOption.Create asks the system to create the special folder if it is
                // missing. An empty path or any exception moves on to the next fallback.
                try {
                    // Similar to "%appdata%" in Windows.
                    string userAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
                    if (string.IsNullOrEmpty(userAppDataFolderPath)) {
                        unableToDetermineFolderPath = true;
                    } else {
                        companyFolder = Path.Combine(userAppDataFolderPath, companyName);
                    }
                } catch {
                    unableToDetermineFolderPath = true;
                }
                // Each fallback runs only when the step before it gave no path.
                if (unableToDetermineFolderPath) {
                    // try a different folder path...
                    bool unableToDetermineFolderPath2 = false;
                    try {
                        // Similar to "%localappdata%" in Windows.
                        string localAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                        if (string.IsNullOrEmpty(localAppDataFolderPath)) {
                            unableToDetermineFolderPath2 = true;
                        } else {
                            companyFolder = Path.Combine(localAppDataFolderPath, companyName);
                        }
                    } catch {
                        unableToDetermineFolderPath2 = true;
                    }
                    if (unableToDetermineFolderPath2) {
                        // try a different folder path...
                        try {
                            // Similar to "%allusersprofile%" in Windows.
                            string commonAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.Create);
                            // This last step sets no flag: if it also fails, companyFolder stays
                            // null and the getter returns null.
                            if (!string.IsNullOrEmpty(commonAppDataFolderPath)) {
                                companyFolder = Path.Combine(commonAppDataFolderPath, companyName);
                            }
                        } catch { }
                    }
                }
                // create the directory if not already there...
                if (!string.IsNullOrEmpty(companyFolder) && !Directory.Exists(companyFolder)) {
                    Directory.CreateDirectory(companyFolder);
                }
                return companyFolder;
            }
        }

        public static string ProductFolder {
            get {
                // After the first get the cached value is returned, so later changes to the
                // product name are not seen.
                if (productFolder != null) {
                    return productFolder;
                }
                // Reading CompanyFolder first resolves the company folder and may create it.
                productFolder = Path.Combine(CompanyFolder, AppCore.CurrentProductName);
                // create the directory if not already there...
                if (!string.IsNullOrEmpty(productFolder) && !Directory.Exists(productFolder)) {
                    Directory.CreateDirectory(productFolder);
                }
                return productFolder;
            }
        }

        public static void ReadFileAsUtf8(string path, out string content) {
            // With true as the third argument, the reader detects a byte-order mark, so UTF-16 or
            // UTF-32 files that have one are decoded correctly. Text without a mark is read as
            // UTF-8.
            using (StreamReader sr = new StreamReader(path, Encoding.UTF8, true)) {
                content = sr.ReadToEnd();
            }
        }

        /// <summary>
        /// File.WriteAllText replaces any existing file. Whether a byte-order mark is written
        /// depends on the preamble of the encoding passed in.
        /// </summary>
        public static void WriteFile(string path, string content, Encoding encoding) => File.WriteAllText(path, content, encoding);

        // The names the options file code (ApplicationOptions) calls them by (FileHelper).
        public static string DataFolder => ProductFolder;

        /// <summary>
        /// LoadText and WriteText only forward their calls, so any change to file handling belongs
        /// in ReadFileAsUtf8 and WriteFile.
        /// </summary>
        public static void LoadText(string path, out string content) => ReadFileAsUtf8(path, out content);

        public static void WriteText(string path, string content, Encoding encoding) => WriteFile(path, content, encoding);
    }
}
