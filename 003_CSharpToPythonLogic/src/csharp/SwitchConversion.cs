using System.Text;

/// <summary>
/// A switch statement being converted: its governing expression, whether all its case labels are constants (then it can become
/// a Python match statement), and the conversion of its case and default labels to if/elif/else headers or match cases.
/// Labels of empty sections that fall through to the next label are kept until that label.
/// </summary>
internal sealed class SwitchConversion
{
    private readonly string switchExpression;
    private readonly string switchIndent;
    private List<string> pendingLabels = new List<string>();
    private bool hasSection;
    private bool pendingDefault;

    /// <summary>Whether every case label of the switch is a constant pattern and none follows the default label, so that it can become a match statement.</summary>
    public bool CanBeMatchStatement { get; }

    /// <summary>A copy of this switch's state.</summary>
    public SwitchConversion Copy
    {
        get
        {
            SwitchConversion copy = (SwitchConversion)MemberwiseClone();
            // MemberwiseClone shares the list. A new list keeps the pending labels of the copy and
            // of the original apart.
            copy.pendingLabels = new List<string>(pendingLabels);
            return copy;
        }
    }

    /// <summary>Reads the switch header <paramref name="line"/> (at <paramref name="lineIndex"/>) and the labels of its block.</summary>
    public SwitchConversion(string line, List<string> lines, int lineIndex)
    {
        switchIndent = LineScanner.Indentation(line);
        int openParen = LineScanner.IndexOf(line, '(', 0);
        int closeParen = openParen > -1 ? BracketMatcher.FindClose(line, openParen) : -1;
        switchExpression = closeParen > -1 ? BracketMatcher.Contents(line, openParen, closeParen).Trim() : "";
        // A header without parentheses gives an empty expression, and such a switch never becomes
        // a match statement.
        CanBeMatchStatement = switchExpression.Length > 0 && HasOnlyConstantLabels(lines, lineIndex);
    }

    private bool IsMatchStatement => Options.StatementOptions._g1244 && CanBeMatchStatement;

    /// <summary>
    /// Converts the case label <paramref name="line"/> to <c>if</c>/<c>elif</c> (the switch expression compared with each label) or to a
    /// match <c>case</c>. A label whose section is empty and falls through to the next label is kept for that label and gives no line
    /// (<paramref name="stopCase"/>).
    /// </summary>
    public void ConvertCaseLabel(ref string line, List<string> lines, int lineIndex, out bool stopCase)
    {
        stopCase = false;
        string label = GetLabel(line);
        if (label.Length == 0)
            return;
        // "case 1: case 2: body": label 1 is held and gives no line. Label 2 then gives "if x == 1
        // or x == 2:" or "case 1 | 2:".
        int next = BlockFinder.NextCodeLineIndex(lines, lineIndex + 1, true);
        if (next > -1 && IsLabelLine(lines[next]))
        {
            pendingLabels.Add(label);
            stopCase = true;
            return;
        }
        List<string> labels = new List<string>(pendingLabels) { label };
        pendingLabels.Clear();
        if (IsMatchStatement)
            line = LineScanner.Indentation(line) + "case " + string.Join(" | ", labels) + ":";
        else if (pendingDefault)
            line = DefaultHeader(lines, lineIndex);
        else
        {
            List<string> conditions = new List<string>();
            foreach (string caseLabel in labels)
                conditions.Add(Condition(caseLabel));
            // The first section gives "if", every later one "elif".
            line = switchIndent + (hasSection ? "elif " : "if ") + string.Join(" or ", conditions) + ":";
        }
        pendingDefault = false;
        hasSection = true;
    }

    /// <summary>
    /// Converts the default label <paramref name="line"/> to <c>else</c> (<c>if True</c> when it is the first section) or to the match
    /// case <c>_</c>. An empty default section at the end of the switch is dropped with its <c>break</c> (<paramref name="defaultHandled"/>).
    /// </summary>
    public void ConvertDefaultLabel(ref string line, List<string> lines, ref int lineIndex, StringBuilder output, out bool defaultHandled)
    {
        defaultHandled = false;
        pendingLabels.Clear();
        int next = BlockFinder.NextCodeLineIndex(lines, lineIndex + 1, true);
        // "default: break;" just before the closing brace does nothing. The section is dropped,
        // and its break line is overwritten with "ignore".
        if (next > -1 && CommentParsing.SplitComments(lines[next], out _).Trim() == "break;")
        {
            int afterBreak = BlockFinder.NextCodeLineIndex(lines, next + 1, true);
            if (afterBreak > -1 && lines[afterBreak].TrimStart().StartsWith('}'))
            {
                lines[next] = "ignore";
                line = "";
                defaultHandled = true;
                return;
            }
        }
        // A default directly followed by another label is held. The next case label writes the
        // default's header.
        if (next > -1 && IsLabelLine(lines[next]))
        {
            pendingDefault = true;
            line = "";
            defaultHandled = true;
            return;
        }
        if (IsMatchStatement)
            line = LineScanner.Indentation(line) + "case _:";
        else
            line = DefaultHeader(lines, lineIndex);
        hasSection = true;
    }

    private string DefaultHeader(List<string> lines, int lineIndex)
    {
        List<string> conditions = new List<string>();
        foreach (string caseLabel in LaterLabels(lines, lineIndex))
            conditions.Add(Condition(caseLabel));
        if (conditions.Count == 0)
            return switchIndent + (hasSection ? "else:" : "if True:");
        // A default that is not last must not catch later labels: "elif not (x == 3 or x == 4):".
        return switchIndent + (hasSection ? "elif " : "if ") + "not (" + string.Join(" or ", conditions) + "):";
    }

    private string Condition(string label)
    {
        // A compound expression is parenthesised: "a + b" gives "(a + b) == 1".
        string subject = LineExpressions.IsCompound(switchExpression) ? "(" + switchExpression + ")" : switchExpression;
        int whenIndex = LineScanner.IndexOfWord(label, "when", 0, true);
        if (whenIndex > -1)
            return "(" + subject + " == " + label.Substring(0, whenIndex).Trim() + " and " + label.Substring(whenIndex + "when".Length).Trim() + ")";
        return subject + " == " + label;
    }

    private static bool HasOnlyConstantLabels(List<string> lines, int lineIndex)
    {
        int startIndex = BlockFinder.GetBlockStartIndex(lines, lineIndex);
        int endIndex = BlockFinder.GetBlockEndIndex(lines, lineIndex);
        if (startIndex == -1 || endIndex == -1)
            return false;
        int depth = 0;
        bool seenDefault = false;
        for (int i = startIndex; i <= endIndex; i++)
        {
            string code = CommentParsing.SplitComments(lines[i], out _).Trim();
            // Only labels directly in the switch block count (depth 1). Labels of nested switches
            // are deeper and are skipped.
            if (depth == 1 && code == "default:")
                seenDefault = true;
            if (depth == 1 && LineScanner.OccursAt(code, 0, "case", false, true))
            {
                string label = GetLabel(code);
                // A case after the default prevents a match statement, because Python requires the
                // wildcard case to be last.
                if (!IsConstantLabel(label) || seenDefault)
                    return false;
            }
            depth += BlockFinder.BraceBalance(code);
        }
        return true;
    }

    private static List<string> LaterLabels(List<string> lines, int lineIndex)
    {
        List<string> labels = new List<string>();
        int depth = 0;
        // The loop stops at the switch's closing brace (depth below 0). Labels in nested blocks
        // are skipped.
        for (int i = lineIndex + 1; i < lines.Count && depth >= 0; i++)
        {
            string code = CommentParsing.SplitComments(lines[i], out _).Trim();
            if (depth == 0)
            {
                string label = GetLabel(code);
                if (label.Length > 0)
                    labels.Add(label);
            }
            depth += BlockFinder.BraceBalance(code);
        }
        return labels;
    }

    private static bool IsConstantLabel(string label)
    {
        if (label.Length == 0 || LineScanner.IndexOfWord(label, "when", 0, true) > -1)
            return false;
        return CSharpDeclarationAnalysis.LiteralType(label) != DataType.None || ConstantPatterns.IsConstant(label) || DeclarationParser.IsSimpleIdentifier(label);
    }

    private static bool IsLabelLine(string line)
    {
        string code = CommentParsing.SplitComments(line, out _).Trim();
        // This reads as (a case line ending in ':') or "default:".
        return LineScanner.OccursAt(code, 0, "case", false, true) && code.EndsWith(':') || code == "default:";
    }

    private static string GetLabel(string line)
    {
        string code = CommentParsing.SplitComments(line, out _).Trim();
        if (!LineScanner.OccursAt(code, 0, "case", false, true))
            return "";
        // The last colon ends the label, so colons inside the label stay part of it. A bare
        // "case:" gives "".
        int colonIndex = LineScanner.LastIndexOfWord(code, ':', code.Length - 1);
        return colonIndex > "case".Length ? code.Substring("case".Length, colonIndex - "case".Length).Trim() : "";
    }
}
