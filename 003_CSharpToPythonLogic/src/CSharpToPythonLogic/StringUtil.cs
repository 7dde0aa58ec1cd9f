/// <summary>Code-aware line scanning for the Python final pass (the scanning is done by <see cref="LineScanner"/>), plus line finishing.</summary>
internal static class StringUtil
{
    public static List<string> SplitLines(string text) => LineScanner.SplitLines(text);

    public static bool StartsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static string ReplaceFirst(string text, string find, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceOutsideLiterals(text, find, replacement, replaceAll, caseSensitive);

    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    public static List<string> SplitNotInBrackets(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static int IndexOfNotInQuotes(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOf(text, value, startIndex, caseSensitive);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    public static char NextNonWhiteSpaceChar(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static char PriorNonWhiteSpaceChar(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    public static string Repeat(int count, string text) => LineScanner.Repeat(count, text);

    /// <summary>The line without its statement terminator: trailing ';' outside literals and trailing white space removed.</summary>
    public static string FinishLine(string line)
    {
        string finished = line.TrimEnd();
        // This repeats, so "x = 1;;" and "x = 1; ;" both end as "x = 1". The TrimEnd after each
        // cut exposes the next ';'. A ';' that the scanner reports as inside a literal ends the
        // loop and is kept.
        while (finished.Length > 0 && finished[^1] == ';' && !LineScanner.IsInsideLiteral(finished, finished.Length - 1))
            finished = finished.Substring(0, finished.Length - 1).TrimEnd();

        return finished;
    }

    /// <summary>
    /// The text that would break content placed between Python triple quotes: an unescaped run of three quotes,
    /// or an unescaped quote or backslash at the very end; "" if there is none.
    /// </summary>
    public static string FindTripleQuoteConflicts(string content)
    {
        int i = 0;
        while (i < content.Length)
        {
            char c = content[i];
            // A backslash escapes the next character, so both are skipped together. In 'a\"""' the
            // first quote is escaped and only a run of two is left. A lone backslash at the very
            // end would escape the closing quotes.
            if (c == '\\')
            {
                if (i == content.Length - 1)
                    return "\\";
                i += 2;
                continue;
            }

            if (c == '"')
            {
                // The whole run is measured. Three or more quotes would close the string early. A
                // shorter run that reaches the end would merge with the closing quotes and is
                // reported as a single quote, e.g. 'say ""' gives '"'.
                int run = 0;
                while (i + run < content.Length && content[i + run] == '"')
                    run++;

                if (run >= 3)
                    return new string('"', run);
                if (i + run == content.Length)
                    return "\"";

                // Skipping the whole run keeps its later quotes from being counted again as the
                // start of a new run.
                i += run;
                continue;
            }

            i++;
        }

        return "";
    }
}
