using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The notes a conversion adds to its output. The issues recorded while one line is converted are written as comment lines
/// just before the converted line ("TODO TASK: ...", "WARNING: ...", "NOTE: ..."), followed by the original line when an
/// issue asks for it ("ORIGINAL LINE: ..."). Every pass records into this one list, under its own names for it.
/// </summary>
internal static class ConversionNotes
{
    /// <summary>
    /// The comment marker of the passes before the final pass, whose output is still C#; the final pass turns it into "#".
    /// </summary>
    public const string IntermediateCommentMarker = "//";

    public const string PythonCommentMarker = "#";

    private const string OriginalLineLabel = "ORIGINAL LINE:";

    private static readonly List<KeyValuePair<IssueID, string>> pendingIssues = new List<KeyValuePair<IssueID, string>>();

    private static Dictionary<IssueID, IssueInfo> issueDescriptions;

    public static void Add(IssueID issue)
    {
        Add(issue, "");
    }

    /// <summary>
    /// Records an issue of the current line; <paramref name="detail"/> fills the "..." of its description (e.g. a keyword).
    /// An issue recorded twice for the same line is written once.
    /// </summary>
    public static void Add(IssueID issue, string detail)
    {
        KeyValuePair<IssueID, string> entry = new KeyValuePair<IssueID, string>(issue, detail ?? "");
        if (!pendingIssues.Contains(entry))
        {
            pendingIssues.Add(entry);
        }
    }

    /// <summary>
    /// Records that a readonly or ref struct was converted to a plain class.
    /// </summary>
    public static void Add(StructKind structKind)
    {
        Add(structKind == StructKind.RefStruct ? IssueID.RefStruct : IssueID.ReadOnlyStruct);
    }

    public static void BeginLine()
    {
        pendingIssues.Clear();
    }

    public static void Clear()
    {
        pendingIssues.Clear();
    }

    /// <summary>
    /// Writes the pending notes of a line of the first or main pass, whose original text is <see cref="LineState.OriginalLine"/>.
    /// </summary>
    public static void AppendTo(StringBuilder output)
    {
        AppendTo(output, IntermediateCommentMarker, LineState.OriginalLine);
    }

    /// <summary>
    /// Writes the pending notes of a final-pass line, as Python comments.
    /// </summary>
    public static void AppendPending(StringBuilder output)
    {
        AppendTo(output, PythonCommentMarker, ConversionState.CurrentLine);
    }

    /// <summary>
    /// Writes, as Python comments, that the final pass could not convert the current line, and the line itself.
    /// </summary>
    public static void AppendError(StringBuilder output)
    {
        Add(IssueID.LineCouldNotBeConverted);
        AppendPending(output);
    }

    /// <summary>
    /// Reports an exception thrown while a main-pass line was converted. A nested conversion leaves the report to the
    /// statement that contains it; otherwise the report is written now, with the original line.
    /// </summary>
    public static void AppendException(StringBuilder output, bool isNested, Exception exception)
    {
        Add(IssueID.LineCouldNotBeConverted, exception.GetType().Name + ": " + exception.Message);
        if (!isNested)
        {
            AppendTo(output);
        }
    }

    /// <summary>
    /// Appends the pending notes to <paramref name="output"/>, each on its own line, and clears them.
    /// </summary>
    public static void AppendTo(StringBuilder output, string commentMarker, string originalLine)
    {
        foreach (string noteLine in TakeNoteLines(commentMarker, originalLine))
        {
            if (output.Length > 0)
            {
                output.Append("\r\n");
            }
            output.Append(noteLine);
        }
    }

    /// <summary>
    /// Inserts the pending notes into <paramref name="lines"/> before the line at <paramref name="lineIndex"/>, clears them,
    /// and returns how many lines were inserted.
    /// </summary>
    public static int InsertPending(List<string> lines, int lineIndex, string commentMarker)
    {
        List<string> noteLines = TakeNoteLines(commentMarker, lineIndex < lines.Count ? lines[lineIndex] : "");
        lines.InsertRange(lineIndex, noteLines);
        return noteLines.Count;
    }

    /// <summary>
    /// Appends the note of one issue at once, without the original line (the caller writes the code that follows it).
    /// </summary>
    public static void AppendNote(StringBuilder output, IssueID issue, string commentMarker, string originalLine)
    {
        if (output.Length > 0)
        {
            output.Append("\r\n");
        }
        output.Append(LeadingWhitespace(originalLine ?? "") + commentMarker + " " + NoteText(issue, ""));
    }

    /// <summary>
    /// True if the line is a note written by this class, in either comment syntax.
    /// </summary>
    public static bool IsNoteLine(string line)
    {
        string trimmed = line.TrimStart();
        string text;
        if (trimmed.StartsWith(IntermediateCommentMarker, StringComparison.Ordinal))
        {
            text = trimmed.Substring(IntermediateCommentMarker.Length).TrimStart();
        }
        else if (trimmed.StartsWith(PythonCommentMarker, StringComparison.Ordinal))
        {
            text = trimmed.Substring(PythonCommentMarker.Length).TrimStart();
        }
        else
        {
            return false;
        }

        return text.StartsWith(OriginalLineLabel, StringComparison.Ordinal)
            || text.StartsWith(SeverityLabel(DiagnosticType.Task), StringComparison.Ordinal)
            || text.StartsWith(SeverityLabel(DiagnosticType.Warning), StringComparison.Ordinal)
            || text.StartsWith(SeverityLabel(DiagnosticType.Note), StringComparison.Ordinal);
    }

    /// <summary>
    /// The text of a note: its severity label and description, e.g. "TODO TASK: There is no 'goto' in Python:".
    /// </summary>
    public static string NoteText(IssueID issue, string detail)
    {
        IssueInfo info = Describe(issue);
        string description = info.Description;

        if (detail.Length > 0)
        {
            if (description.Contains("..."))
            {
                description = description.Replace("...", detail);
            }
            else if (description.EndsWith(':'))
            {
                description = description.Substring(0, description.Length - 1) + " (" + detail + "):";
            }
            else
            {
                description = description + " (" + detail + ")";
            }
        }

        return SeverityLabel(info.Severity) + " " + description;
    }

    /// <summary>
    /// Whether the notes of a severity are written: the conversion message options (show_task_messages,
    /// show_warning_messages, show_note_messages) keep each one on unless it is switched off.
    /// </summary>
    private static bool IsActive(DiagnosticType severity)
    {
        return ConverterOptions.GetOption("show_" + severity.ToString().ToLowerInvariant() + "_messages", true);
    }

    private static List<string> TakeNoteLines(string commentMarker, string originalLine)
    {
        List<string> noteLines = new List<string>();
        if (pendingIssues.Count == 0)
        {
            return noteLines;
        }

        originalLine ??= "";
        string indent = LeadingWhitespace(originalLine);
        bool quoteOriginalLine = false;

        foreach (KeyValuePair<IssueID, string> entry in pendingIssues)
        {
            if (!IsActive(Describe(entry.Key).Severity))
            {
                continue;
            }
            noteLines.Add(indent + commentMarker + " " + NoteText(entry.Key, entry.Value));
            quoteOriginalLine |= Describe(entry.Key).ShowsOriginalLine;
        }

        if (quoteOriginalLine && originalLine.Trim().Length > 0)
        {
            noteLines.Add(indent + commentMarker + " " + OriginalLineLabel + " " + originalLine.Trim());
        }

        pendingIssues.Clear();
        return noteLines;
    }

    private static IssueInfo Describe(IssueID issue)
    {
        if (issueDescriptions == null)
        {
            Dictionary<IssueID, IssueInfo> descriptions = new Dictionary<IssueID, IssueInfo>();
            CodeProcessorHelpers.AddIssueDescriptions(descriptions);
            issueDescriptions = descriptions;
        }

        if (issueDescriptions.TryGetValue(issue, out IssueInfo info))
        {
            return info;
        }
        return new IssueInfo(issue.ToString() + ":", DiagnosticType.Task, true);
    }

    private static string SeverityLabel(DiagnosticType severity)
    {
        return severity switch
        {
            DiagnosticType.Warning => "WARNING:",
            DiagnosticType.Note => "NOTE:",
            _ => "TODO TASK:"
        };
    }

    private static string LeadingWhitespace(string line)
    {
        int length = 0;
        while (length < line.Length && char.IsWhiteSpace(line[length]))
        {
            length++;
        }
        return line.Substring(0, length);
    }
}
