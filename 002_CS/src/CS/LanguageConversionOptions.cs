/*
 * Records assemblies or project assemblies that could not be resolved and prints a notice for
 * each, and exposes settings that remember folders and the history sort order between runs. In
 * this code FileConversionsNeededMessage instances are created only by AddIfNew, which appends to
 * a caller-owned list when no earlier entry already names the same assembly. WriteToConsole then
 * reports an entry, and GetDetails hands its fields back. ApplicationOptionSettings holds no state
 * of its own: each property reads or writes one key through ProgrammingLanguageAppSettings.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonConsole
{
    sealed partial class FileConversionsNeededMessage
    {
        /// <summary>
        /// Either name may be empty. When assemblyName is set, it takes priority over
        /// projectAssemblyName both in printing and in the duplicate check. Both names are read
        /// through Length, so they are expected to be non-null.
        /// </summary>
        readonly string assemblyName;
        readonly string projectAssemblyName;
        /// <summary>
        /// Only stored and handed back by GetDetails. Neither printing nor the duplicate check
        /// looks at it, so two entries that differ only in this flag count as duplicates.
        /// </summary>
        readonly bool flag;

        /// <summary>
        /// Private, so code outside the class creates entries through AddIfNew, which runs the
        /// duplicate check before constructing.
        /// </summary>
        private FileConversionsNeededMessage(string assemblyName, string projectAssemblyName, bool flag) {
            this.assemblyName = assemblyName;
            this.projectAssemblyName = projectAssemblyName;
            this.flag = flag;
        }

        /// <summary>
        /// Prints one line naming the assembly, or the project assembly when the assembly name is
        /// empty. If both names are empty, nothing is printed.
        /// </summary>
        public void WriteToConsole() {
            if (assemblyName.Length > 0) {
                Console.WriteLine("The " + assemblyName + " assembly could not be resolved.");
            } else if (projectAssemblyName.Length > 0) {
                Console.WriteLine("The " + projectAssemblyName + " project assembly could not be resolved.");
            }
        }

        public void GetDetails(out string assemblyName, out string projectAssemblyName, out bool flag) {
            assemblyName = this.assemblyName;
            projectAssemblyName = this.projectAssemblyName;
            flag = this.flag;
        }

        /// <summary>
        /// Scans the whole list and returns without adding on the first match. Here == is ordinal
        /// and case-sensitive, and names are matched crosswise, so an existing entry ("Lib", "")
        /// blocks a new entry ("", "Lib").
        /// </summary>
        public static void AddIfNew(List<FileConversionsNeededMessage> messages, string assemblyName, string projectAssemblyName, bool flag) {
            foreach (FileConversionsNeededMessage currentMessage in messages) {
                // Only the name an existing entry would print is compared. When its assemblyName
                // is set, its projectAssemblyName is ignored, and an entry with both names empty
                // never blocks anything.
                if (currentMessage.assemblyName.Length > 0) {
                    if (currentMessage.assemblyName == assemblyName || currentMessage.assemblyName == projectAssemblyName) {
                        return;
                    }
                } else if (currentMessage.projectAssemblyName.Length > 0) {
                    if (currentMessage.projectAssemblyName == projectAssemblyName || currentMessage.projectAssemblyName == assemblyName) {
                        return;
                    }
                }
            }
            messages.Add(new FileConversionsNeededMessage(assemblyName, projectAssemblyName, flag));
        }
    }


    // - This code saves some information so it can be initialized in the next session.
    static class ApplicationOptionSettings
    {
        /// <summary>
        /// These strings are the keys the properties below read and write. If one is changed, a
        /// value stored under the old key is no longer read back.
        /// </summary>
        const string LAST_SNIPPET_FOLDER = "last_save_snippet_dir";
        const string LAST_INSERT_FOLDER = "last_insert_file_dir";
        const string LAST_OPTIONS_FOLDER = "last_options_folder";
        const string LAST_SOURCE_FOLDER = "last_source_folder";
        const string LAST_TARGET_FOLDER = "last_target_folder";
        const string LAST_SOURCE_PROJECT_FOLDER = "last_source_project_folder";

        const string PREFERRED_HISTORY_SORT_COLUMN = "preferred_history_sort_column";
        const string PREFER_HISTORY_SORT_DESCENDING = "prefer_history_sort_descending";

        public static string LastSnippetFolder
        {
            get { return ProgrammingLanguageAppSettings.GetStringSetting(LAST_SNIPPET_FOLDER, ""); }
            set { ProgrammingLanguageAppSettings.SetStringSetting(LAST_SNIPPET_FOLDER, value); }
        }

        public static string LastInsertFolder
        {
            get { return ProgrammingLanguageAppSettings.GetStringSetting(LAST_INSERT_FOLDER, ""); }
            set { ProgrammingLanguageAppSettings.SetStringSetting(LAST_INSERT_FOLDER, value); }
        }

        public static string LastOptionsFolder
        {
            get { return ProgrammingLanguageAppSettings.GetStringSetting(LAST_OPTIONS_FOLDER, ""); }
            set { ProgrammingLanguageAppSettings.SetStringSetting(LAST_OPTIONS_FOLDER, value); }
        }

        public static string LastSourceFolder
        {
            get { return ProgrammingLanguageAppSettings.GetStringSetting(LAST_SOURCE_FOLDER, ""); }
            set { ProgrammingLanguageAppSettings.SetStringSetting(LAST_SOURCE_FOLDER, value); }
        }

        public static string LastTargetFolder
        {
            get { return ProgrammingLanguageAppSettings.GetStringSetting(LAST_TARGET_FOLDER, ""); }
            set { ProgrammingLanguageAppSettings.SetStringSetting(LAST_TARGET_FOLDER, value); }
        }

        public static string LastSourceProjectFolder
        {
            get { return ProgrammingLanguageAppSettings.GetStringSetting(LAST_SOURCE_PROJECT_FOLDER, ""); }
            set { ProgrammingLanguageAppSettings.SetStringSetting(LAST_SOURCE_PROJECT_FOLDER, value); }
        }

        /// <summary>
        /// The getter passes 0 as the default argument, and nothing here checks the value against a
        /// range of columns.
        /// </summary>
        public static int PreferredHistorySortColumn
        {
            get { return ProgrammingLanguageAppSettings.GetIntSetting(PREFERRED_HISTORY_SORT_COLUMN, 0); }
            set { ProgrammingLanguageAppSettings.SetIntSetting(PREFERRED_HISTORY_SORT_COLUMN, value); }
        }

        public static bool PreferHistorySortDescending
        {
            get { return ProgrammingLanguageAppSettings.GetBoolSetting(PREFER_HISTORY_SORT_DESCENDING, false); }
            set { ProgrammingLanguageAppSettings.SetBoolSetting(PREFER_HISTORY_SORT_DESCENDING, value); }
        }
    }
}
