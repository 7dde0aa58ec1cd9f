/*
 * Two immutable records of a finished conversion, each holding a result path, a source path and a
 * time that are set once by the constructor and never changed.
 */
using System;

namespace CSharpToPythonConsole
{
    partial class ConversionResultMessages
    {
        public string ResultPath { get; }
        public string OriginalPath { get; }
        public DateTime ConvertedDateTime { get; }
        /// <summary>
        /// No argument is checked: null or empty paths are stored as given.
        /// </summary>
        public ConversionResultMessages(string resultPath, string origPath, DateTime convertedDateTime) {
            ResultPath = resultPath;
            OriginalPath = origPath;
            ConvertedDateTime = convertedDateTime;
        }
    }

    partial class ConversionResultMessagesDateGrouped
    {
        public string ResultPath { get; }
        public string OriginalPath { get; }
        public DateTime ConvertedDateTime { get; }
        public ConversionResultMessagesDateGrouped(string resultPath, string origPath, DateTime convertedDateTime) {
            ResultPath = resultPath;
            OriginalPath = origPath;
            ConvertedDateTime = convertedDateTime;
        }
    }
}
