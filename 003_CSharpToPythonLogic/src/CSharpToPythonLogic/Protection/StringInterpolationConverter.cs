namespace CSharpToPythonLogic;

// This static class contains methods that help convert C# string interpolations to Python.
internal static class StringInterpolationConverter
{
    // This is used to track interpolated strings, so this added parameter can later be removed.
    public const string InterpolationMarker = "DorbevoStringInterpolationMarker";

    public static void ConvertInterpolations(ref string line, List<string> lines, int lineIndex)
    {
        // Cheap prefilters: an interpolated string needs both a '$' and a '"'.
        if (line.IndexOf('$') == -1)
            return;

        if (line.IndexOf('"') == -1)
            return;

        int index = -1;

        while ((index = CodeSearch.IndexOfOutsideComments(line, "$\"", index + 1, true)) > -1)
        {
            if (AppCore.CancelRequested)
                return;

            int end = index + 1;
            var i = lineIndex; // The index for the next lines entry.

            // A string that runs over several lines is joined into this line. Each absorbed entry
            // is set to "ignore" so it is not converted again.
            while (FindStringEnd(line, end) is -1) // Keep searching for the string closing quote until found.
            {
                if (AppCore.CancelRequested)
                    return;

                i++;
                line += lines[i].TrimStart();
                lines[i] = "ignore";
            }

            // Starts at -1 so the first expression gets placeholder 0, matching String.Format's
            // argument numbering.
            int numberToStore = -1;
            List<string> expressions = [];
            int openBrace = index;

            while ((openBrace = line.IndexOf('{', openBrace + 1)) > -1 && openBrace < FindStringEnd(line, end))
            {
                if (AppCore.CancelRequested)
                    return;

                // If it's a second opening brace, it's a literal, not an expression.
                if (line[openBrace + 1] is '{')
                {
                    // "{{" is an escaped brace in both C# and String.Format, so it is kept and the
                    // scan skips its second brace.
                    openBrace++;
                }
                else
                {
                    int closeBrace = FindClosingBrace(line, openBrace);

                    if (closeBrace is -1)
                        return;

                    numberToStore++;

                    string interpolationContents = StringSlicing.Between(line, openBrace, closeBrace);
                    string expression, number;

                    // Handle the possibility of an alignment and/or format specifier.
                    var expressionParts = CodeSearch.SplitTopLevel(interpolationContents, ':');

                    // With a format specifier, any alignment sits before the colon. For example,
                    // "price,8:C" gives expression "price" and placeholder "0,8:C".
                    if (expressionParts.Count is 1)
                    {
                        var alignmentParts = CodeSearch.SplitTopLevel(interpolationContents, ',');

                        if (alignmentParts.Count is 1)
                        {
                            expression = interpolationContents;
                            number = numberToStore.ToString();
                        }
                        else
                        {
                            expression = alignmentParts[0].Trim();
                            // For example, "name, -10" gives expression "name" and placeholder "0,
                            // -10".
                            number = numberToStore + interpolationContents[expression.Length..].TrimStart();
                        }
                    }
                    else
                    {
                        expression = CodeSearch.SplitTopLevel(expressionParts[0], ',')[0].Trim();
                        number = numberToStore + interpolationContents[expression.Length..].TrimStart();
                    }

                    // Replace the expression in the interpolated string with a numbered placeholder.
                    line = line.ReplaceAt(openBrace + 1, closeBrace - openBrace - 1, number);

                    // The placeholder may be shorter or longer than the expression. Scanning
                    // resumes after the new closing brace.
                    closeBrace = FindClosingBrace(line, openBrace); // Adjust the closing brace index because it might've changed after replacing the expression inside the string interpolation above.
                    openBrace = closeBrace;

                    expressions.Add(expression);
                }
            }

            string expressionList = "";

            foreach (string expression in expressions)
                expressionList += ", " + expression;

            // The marker is passed as an extra argument so a later pass can find and remove it.
            if (Options.UnqualifiesStaticMembers || Options.MarksInterpolations)
                expressionList += ", " + InterpolationMarker;

            // Recomputed because the placeholders changed the line's length.
            int stringEnd = FindStringEnd(line, end);
            // The arguments are inserted to the right of end first, so end and index stay valid
            // for the two edits below. For example, $"a{x}b" ends as String.Format("a{0}b", x).
            line = line.Insert(stringEnd + 1, expressionList + ")");

            // Replace the string interpolation signifier with a format call.
            if (Options.QuotesEscapedByBackslash)
                line = line.Insert(end, "string.Format(");
            else
                line = line.Insert(end, "String.Format(");

            // Remove the $ sign since it's no longer needed.
            line = line.Remove(index, 1);
        }
    }

    /// <summary>
    /// Returns the closing quote of the string whose opening quote is at start, stepping over
    /// interpolation holes. Returns -1 when the line ends first or on cancellation.
    /// </summary>
    private static int FindStringEnd(string line, int start)
    {
        int index = start;

        // Find the string ending quotes.
        while ((index = line.IndexOfAny(['"', '{'], index + 1)) > -1)
        {
            if (AppCore.CancelRequested)
                return -1;

            if (line[index] is '{')
            {
                // Skip an interpolation brace literal.
                if (index + 1 < line.Length && line[index + 1] is '{')
                {
                    index++;
                    continue;
                }

                // Skip nested string interpolation expressions.
                do
                    index = line.IndexOf('}', index + 1);
                while (index > -1 && index + 1 < line.Length && line[index + 1] is '}');

                if (index is -1)
                    return -1;
            }
            else if (line[index] is '"')
            {
                // With doubled-quote escaping, "" inside the string is a literal quote and both
                // characters are stepped over.
                if (Options.QuotesEscapedByDoubling)
                {
                    // Handle an escaped quote.
                    if (index < line.Length - 1 && line[index + 1] is '"')
                    {
                        // Carry on since it was an escaped quote and not an actual ending yet.
                        index++;
                    }
                    else
                    {
                        return index;
                    }
                }
                else if (Options.QuotesEscapedByBackslash && !CodeSearch.IsEscapedQuote(line, index))
                {
                    return index;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the '}' that closes the brace at start, using the same skipping rules as
    /// FindStringEnd. Returns -1 if there is none or on cancellation.
    /// </summary>
    public static int FindClosingBrace(string line, int start)
    {
        int index = start;

        while ((index = line.IndexOfAny(['{', '}'], index + 1)) > -1)
        {
            if (AppCore.CancelRequested)
                return -1;

            if (line[index] is '{')
            {
                // Skip an interpolation brace literal.
                if (index + 1 < line.Length && line[index + 1] is '{')
                {
                    index++;
                    continue;
                }

                // Skip nested braces.
                do
                    index = line.IndexOf('}', index + 1);
                while (index > -1 && index + 1 < line.Length && line[index + 1] is '}');

                if (index is -1)
                    return -1;
            }
            else if (line[index] is '}')
            {
                return index;
            }
        }

        return -1;
    }
}
