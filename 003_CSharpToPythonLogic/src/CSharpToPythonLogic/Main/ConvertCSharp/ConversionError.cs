/*
 * Forwards each first-pass error call to ConversionNotes. Notes that are appended to the output or
 * inserted as lines are written with the intermediate comment marker, and a single appended error
 * also carries LineState's original line.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The first pass's names for <see cref="ConversionNotes"/>.
/// </summary>
internal static class ConversionError
{
    public static void BeginLine() => ConversionNotes.BeginLine();

    public static void AddError(IssueID issue) => ConversionNotes.Add(issue);

    public static void FlushErrors(StringBuilder output) => ConversionNotes.AppendTo(output);

    public static void AppendError(StringBuilder output, IssueID issue) => ConversionNotes.AppendNote(output, issue, ConversionNotes.IntermediateCommentMarker, LineState.OriginalLine);

    /// <summary>
    /// The inserted count comes back only through the out parameter, as the number that
    /// InsertPending reports.
    /// </summary>
    public static void GetInsertedLineCount(List<string> lines, int lineIndex, out int insertedCount) => insertedCount = ConversionNotes.InsertPending(lines, lineIndex, ConversionNotes.IntermediateCommentMarker);
}
