/*
 * Builds the user-facing status texts for a conversion run: the waiting and cancelled notices, the
 * completion summary with elapsed time, and a report of statements interrupted by preprocessor
 * directives. Each property reads ConversionState, LanguageStringData and AppCore at the moment it
 * is evaluated, so the text reflects whatever those hold at that time.
 */
using System;
using System.Collections.Generic;

namespace CSharpToPythonConsole
{
    static partial class ConversionMessages
    {
        public static string ConvertingMessage {
            get { return "Code is being converted - please wait ..."; }
        }

        public static string CancelledMessage {
            get {
                // The file is named only while ConversionState.CurrentFile is non-null. An empty
                // string still takes this branch and leaves the parentheses with no name.
                if (ConversionState.CurrentFile != null) {
                    return "The conversion was cancelled (while processing file: " + ConversionState.CurrentFile + ").";
                }
                return "The conversion was cancelled.";
            }
        }

        /// <summary>
        /// startTickCount must come from Environment.TickCount at the start of the run. Elapsed
        /// time is cut to whole seconds by integer division: a start of 10000 and a current count
        /// of 12500 give 2. Under 1000 ms gives 0, and the timing clause is dropped. Exactly 1 uses
        /// the singular "second". A lineCount of zero or less reports that nothing was converted,
        /// whatever the time.
        /// </summary>
        public static string CompletionMessage(int startTickCount, int lineCount) {
            if (lineCount > 0) {
                int diff = (Environment.TickCount - startTickCount) / 1000;
                if (diff == 0) {
                    return "The conversion to " + LanguageStringData.TargetLanguageName + " is complete. " + AppCore.CurrentProductName + " converted " + lineCount.ToString() + " lines of code.";
                }
                return "The conversion to " + LanguageStringData.TargetLanguageName + " is complete. " + AppCore.CurrentProductName + " converted " + lineCount.ToString() + " lines of code in " + diff.ToString() + (diff > 1 ? " seconds" : " second") + ".";
            }
            return "No lines of code were converted.";
        }

        public static string PreprocessorInterruptionMessage {
            get {
                // Reads three parallel lists from AppCore that are indexed together by i, so the
                // file list and the line-number list must be at least as long as the snippet list.
                IReadOnlyList<string> codeSnippetsWithPPDs = AppCore.StatementsInterruptedByPreprocessor;
                if (codeSnippetsWithPPDs.Count > 0) {
                    string message;
                    // The singular or plural wording is chosen from the snippet count. An empty
                    // list skips all of this and returns an empty string.
                    if (codeSnippetsWithPPDs.Count == 1) {
                        message = "The conversion input contains a statement interrupted by a preprocessor statement.\r\nThis cannot be handled by " + AppCore.CurrentProductName + ".\r\nModify this statement so that it is not interrupted by a preprocessor statement and try the conversion again.";
                    } else {
                        message = "The conversion input contains statements interrupted by preprocessor statements.\r\nThese cannot be handled by " + AppCore.CurrentProductName + ".\r\nModify these statements so that they are not interrupted by preprocessor statements and try the conversion again.";
                    }
                    IReadOnlyList<string> filesWithPPDs = AppCore.FilesWithInterruptedStatements;
                    IReadOnlyList<int> lineNumbersWithPPDs = AppCore.LineNumbersOfInterruptedStatements;
                    for (int i = 0; i < codeSnippetsWithPPDs.Count; i++) {
                        // File and line number are added only for entries with a non-empty file
                        // name. Other entries show just the snippet text.
                        if (filesWithPPDs[i].Length > 0) {
                            message += "\r\n\r\nFile: " + filesWithPPDs[i];
                            message += "\r\nLine number: " + lineNumbersWithPPDs[i].ToString();
                        }
                        message += "\r\nThe original statement starts with:";
                        // Snippets are cut to their first 100 characters. "..." is appended in
                        // both branches, so even a short, complete snippet ends with it. Lines are
                        // always joined with CRLF.
                        if (codeSnippetsWithPPDs[i].Length < 100) {
                            message += "\r\n" + codeSnippetsWithPPDs[i] + "...";
                        } else {
                            message += "\r\n" + codeSnippetsWithPPDs[i].Substring(0, 100) + "...";
                        }
                    }
                    return message;
                }
                return "";
            }
        }

        public static string TypeExtractionWaitMessage {
            get { return "Wait for the extraction of .NET type information"; }
        }
    }
}
