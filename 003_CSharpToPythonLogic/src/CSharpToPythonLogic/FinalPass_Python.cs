/*
 * Turns the pre-processed source text into Python text, one line at a time, and returns the whole
 * converted file. A code line first has its trailing comment taken off. It then passes through an
 * ordered chain of word replacements and converter calls, then formatting, post-processing and
 * verbatim-string rendering. It is appended after a CRLF, and its comment is re-attached with "#".
 * ConversionState and ConversionNotes are updated per line and read by the converters. After the
 * loop, internal marker prefixes are removed, the output is finalized, and a header and edition
 * notice may be prepended.
 */
using System;
using System.Text;

namespace LorriVik
{
    public static class FinalPass
    {
        public static string Execute(string code, string fileName, bool skipLineLimit = false)
        {
            var startTime = Environment.TickCount;
            var output = new StringBuilder(code.Length);
            var lines = StringUtil.SplitLines(code);
            var convertedLineCount = 0;
            var profiling = Profiler.Enabled;
            // lineIndex starts at -1 and is incremented at the top of the loop, so every continue
            // still advances. currentLineIndex is a separate copy: HandleMultiLineStatement can
            // change it through ref without moving the loop.
            var lineIndex = -1;
            string result;

            while (lineIndex < lines.Count - 1)
            {
                // Cancellation returns an empty string, and all output built so far is discarded.
                if (AppCore.CancelRequested)
                    return "";

                lineIndex++;
                var currentLineIndex = lineIndex;
                var line = lines[lineIndex];

                // A line that is exactly "ignore" is dropped with no newline.
                if (line == "ignore")
                    continue;

                if (profiling)
                    Profiler.LogLine(line, "FinalPass.Execute", fileName, false);

                // comment collects the text stripped from the end of the line. It is written back
                // after the converted line as a "#" comment.
                ConversionNotes.BeginLine();
                var comment = "";

                try
                {
                    var isCommentLine = false;

                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        ConversionState.CurrentLine = line;

                        // Lines with at most one non-whitespace character, such as a lone brace,
                        // skip all conversion. They still pass through FinishLine and FormatCode.
                        if (line.AsSpan().Trim().Length > 1)
                        {
                            // Comment lines can be skipped entirely as documentation lines.
                            // Otherwise DocCommentConverter may rewrite them, and only the first
                            // "//" becomes "#".
                            if (StringUtil.StartsWithAt(line, 0, Comments.LineCommentMarker, true, true))
                            {
                                if (DocumentationComments.SkipLine(lines, line, lineIndex))
                                    continue;

                                isCommentLine = true;
                                DocCommentConverter.Convert(ref line, ref comment);
                                line = StringUtil.ReplaceFirst(line, "//", "#", false, true);
                                line = Options.Formatting.FormatComment(line);
                            }
                            else
                            {
                                // The line limit counts only converted code lines. When it is
                                // reached, a notice is appended and the loop ends, but the
                                // finishing steps after the loop still run.
                                if (!skipLineLimit && ConversionState.IsLimitedEdition)
                                {
                                    if (AppCore.LineLimitReached(++convertedLineCount))
                                    {
                                        AppCore.AppendLineLimitNotice(output);
                                        break;
                                    }
                                }

                                ConversionState.CurrentCodeLine = line;
                                // The trailing comment is removed before the word replacements, so
                                // words inside it are not converted.
                                Comments.ExtractTrailingComment(ref line, out comment);
                                PropertyNames.ConvertAccessors(ref line);
                                line = StringUtil.ReplaceWord(line, "throw", "raise", true, true);
                                line = StringUtil.ReplaceWord(line, "true", "True", true, true);
                                line = StringUtil.ReplaceWord(line, "false", "False", true, true);
                                line = StringUtil.ReplaceWord(line, "this", "self", true, true);
                                // null must become None before the comparison rewrites below,
                                // which look for "None". For example, "x == null" becomes "x ==
                                // None" and then "x is None".
                                line = StringUtil.ReplaceWord(line, "null", "None", true, true);
                                line = StringUtil.ReplaceWord(line, " == None", " is None", true, true);
                                line = StringUtil.ReplaceWord(line, "== None", " is None", true, true);
                                line = StringUtil.ReplaceWord(line, " != None", " is not None", true, true);
                                line = StringUtil.ReplaceWord(line, "!= None", " is not None", true, true);
                                // Constructor chaining "base(" is rewritten first. The loop below
                                // then handles base followed by a member access or an indexer.
                                line = StringUtil.ReplaceWord(line, "base(", "super().__init__(", true, true);

                                var baseIndex = -1;
                                int lambdaIndex;

                                // "base.Run(" becomes "super().Run(" because the member is called.
                                // "base.Size" becomes "self.Size" because it is a plain member
                                // access. Base occurrences followed by anything else are left
                                // unchanged.
                                while ((baseIndex = StringUtil.IndexOfWord(line, Keywords.Base, baseIndex + 1, true)) > -1)
                                {
                                    if (baseIndex + Keywords.Base.Length < line.Length)
                                    {
                                        var nextChar = StringUtil.NextNonWhiteSpaceChar(line, baseIndex + Keywords.Base.Length);

                                        if (nextChar == '.')
                                        {
                                            var memberIndex = baseIndex + Keywords.Base.Length + 1;
                                            var memberName = WordHelper.IdentifierAt(line.Substring(memberIndex), 0);

                                            if (StringUtil.NextNonWhiteSpaceChar(line, memberIndex + memberName.Length) == '(')
                                                line = StringHelper.ReplaceAt(line, baseIndex, Keywords.Base.Length, Keywords.Super + "()");
                                            else
                                                line = StringHelper.ReplaceAt(line, baseIndex, Keywords.Base.Length, "self");
                                        }
                                        else if (nextChar == '[')
                                        {
                                            var openBracketIndex = line.IndexOf('[', baseIndex);
                                            var closeBracketIndex = ParenthesisHelper.FindMatchingCloseBracket(line, openBracketIndex);

                                            if (closeBracketIndex > -1)
                                            {
                                                // The indexer's argument count is taken from the
                                                // top-level commas between the brackets.
                                                // IndexerConverter uses it, with the get/set names,
                                                // to rewrite the indexer access after "super()".
                                                var indexCount = StringUtil.SplitNotInBrackets(ParenthesisHelper.ContentsBetween(line, openBracketIndex, closeBracketIndex), ',', false).Count;
                                                line = StringHelper.ReplaceAt(line, baseIndex, Keywords.Base.Length, Keywords.Super + "()");
                                                IndexerConverter.Convert(ref line, baseIndex + (Keywords.Base + "()").Length, indexCount, "get", "set");
                                            }
                                        }
                                    }
                                }

                                line = StringUtil.ReplaceWord(line, Keywords.RemovedModifier + " ", "", false, true);
                                LiteralConverter.Convert(ref line);
                                StatementConverter.ConvertControlStatements(ref line);
                                SyntaxHelper.ConvertDeclarations(ref line);

                                // Lines starting with "yield " get a note, but "yield =" is
                                // excluded because it is an assignment.
                                if (StringUtil.StartsWithAt(line, 0, "yield ", true, true) && !StringUtil.StartsWithAt(line, 0, "yield =", true, true))
                                    ConversionNotes.Add(NoteKind.YieldKeyword);

                                lambdaIndex = -1;

                                // The search restarts just past the previous match, so each "=>"
                                // outside quotes is visited once even as replacements change the
                                // line's length.
                                while ((lambdaIndex = StringUtil.IndexOfNotInQuotes(line, "=>", lambdaIndex + 1, true)) > 0)
                                {
                                    if (AppCore.CancelRequested)
                                        break;

                                    if (StringUtil.PriorNonWhiteSpaceChar(line, lambdaIndex - 1) == ')')
                                    {
                                        var closeParenthesisIndex = line.LastIndexOf(')', lambdaIndex - 1);
                                        var openParenthesisIndex = ParenthesisHelper.FindMatchingOpenParenthesis(line, closeParenthesisIndex);

                                        if (openParenthesisIndex > -1)
                                        {
                                            var parameterText = ParenthesisHelper.ContentsBetween(line, openParenthesisIndex, closeParenthesisIndex);

                                            if (parameterText.Length > 0)
                                            {
                                                // Parameter types are dropped and defaults are kept.
                                                // "(int a, b = 1) => a + b" becomes "lambda a, b = 1
                                                // : a + b", and an empty "()" becomes "lambda :".
                                                var lambdaParameters = "";
                                                var parameters = StringUtil.SplitNotInBrackets(parameterText, ',', false);

                                                for (int i = 0; i < parameters.Count; i++)
                                                {
                                                    if (i > 0)
                                                        lambdaParameters += ", ";

                                                    var parameter = parameters[i].Trim();
                                                    string parameterName, defaultValue;
                                                    var equalsIndex = parameter.IndexOf('=');

                                                    if (equalsIndex > -1)
                                                    {
                                                        defaultValue = parameter.Substring(equalsIndex + 1).TrimStart();
                                                        parameter = parameter.Substring(0, equalsIndex).TrimEnd();
                                                    }
                                                    else
                                                        defaultValue = "";

                                                    if (parameter.Contains(' '))
                                                        parameterName = WordHelper.WordAt(parameter, -1);
                                                    else
                                                        parameterName = parameter;

                                                    if (defaultValue.Length > 0)
                                                        lambdaParameters = lambdaParameters + parameterName + " = " + defaultValue;
                                                    else
                                                        lambdaParameters += parameterName;
                                                }

                                                line = StringHelper.ReplaceAt(line, openParenthesisIndex, lambdaIndex + "=>".Length - openParenthesisIndex, "lambda " + lambdaParameters + " :");
                                            }
                                            else
                                                line = StringHelper.ReplaceAt(line, openParenthesisIndex, lambdaIndex + "=>".Length - openParenthesisIndex, "lambda :");
                                        }
                                    }
                                    else
                                    {
                                        // A single parameter without parentheses, as in "x => x *
                                        // 2", becomes "lambda x : x * 2".
                                        var parameterName = WordHelper.WordBefore(line, lambdaIndex - 1);

                                        if (parameterName.Length > 0)
                                        {
                                            var parameterIndex = StringHelper.LastIndexOfOrdinal(line, parameterName, lambdaIndex - 1);
                                            line = StringHelper.ReplaceAt(line, parameterIndex, lambdaIndex + "=>".Length - parameterIndex, "lambda " + parameterName + " :");
                                        }
                                    }
                                }

                                StatementConverter.ConvertIncrementOperators(ref line);
                                StatementConverter.ConvertConditionalOperators(ref line);
                                ExpressionConverter.ConvertOperators(ref line);
                                // global is a Python keyword, so the identifier is renamed to
                                // global_.
                                line = StringUtil.ReplaceWord(line, "global", "global_", true, true);
                                TypeCheckConverter.Convert(ref line);

                                // When a statement continues onto later lines, this line is not
                                // appended on this pass.
                                if (SyntaxHelper.HandleMultiLineStatement(line, lines, ref currentLineIndex, comment))
                                    continue;

                                StatementConverter.ConvertLogicalOperators(ref line);
                                StatementConverter.ConvertObjectCreation(ref line);
                                // Notes gathered for the line are written before the line itself.
                                ConversionNotes.AppendPending(output);
                            }
                        }

                        line = StringUtil.FinishLine(line);

                        if (!isCommentLine)
                            Options.Formatting.FormatCode(ref line);
                    }

                    // The length and dot checks are cheap guards before the qualifier word
                    // replacement.
                    if (line.IndexOf('.') > -1 && line.Length > "DorbevoGlobalScope".Length)
                        line = StringUtil.ReplaceWord(line, "DorbevoGlobalScope.", "", true, true);

                    if (!isCommentLine)
                        Options.Conversion.PostProcessLine(ref line, lines, lineIndex);

                    ConvertVerbatimStrings(ref line);

                    // The first line is written without a leading CRLF, so the output never starts
                    // with a blank line.
                    if (output.Length == 0)
                        output.Append(line);
                    else
                        output.Append("\r\n" + line);

                    if (comment.Length > 0)
                        output.Append(" " + Options.Formatting.FormatComment("#" + comment));
                }
                catch
                {
                    // Any exception while converting a line drops that line and writes an error
                    // note instead. Conversion then continues with the next line.
                    ConversionNotes.AppendError(output);
                }
            }

            // The marker prefixes are removed from the whole output in one pass, after every line
            // has been converted.
            output.Replace("DorbevoTempFlag_", "");
            output.Replace("tempDorbevoPrivatePrefix", "");
            ConversionState.CurrentLine = "";

            if (profiling)
                Profiler.RecordElapsed(fileName, Environment.TickCount - startTime, "FP");

            result = output.ToString();
            OutputFinalizer.Finish(ref result);

            // The configured header is added only when a file name was given.
            if (fileName.Length > 0 && Options.Conversion.FileHeader.Length > 0)
                result = Options.Conversion.FileHeader + result;

            if (ConversionState.IsLimitedEdition && !ConversionState.LimitNoticeSuppressed)
                return AppCore.LimitedEditionNotice + result;

            return result;
        }

        /// <summary>
        /// Replaces each verbatim string, marked by the open and close tags, with a Python
        /// triple-quoted string. Inside it, tagged quotes, backslashes and line joins are restored.
        /// </summary>
        private static void ConvertVerbatimStrings(ref string line)
        {
            var converted = false;
            var openTagIndex = -1;

            while ((openTagIndex = StringHelper.IndexOfOrdinal(line, "\"DorbevoTempVerbatimOpenTag", openTagIndex + 1)) > -1)
            {
                if (AppCore.CancelRequested)
                    return;

                converted = true;
                var closeTagIndex = StringHelper.IndexOfOrdinal(line, "DorbevoTempVerbatimCloseTag", openTagIndex + "DorbevoTempVerbatimOpenTag".Length);

                // A missing close tag or closing quote stops processing for the rest of the line.
                if (closeTagIndex == -1)
                    break;

                var closingQuoteIndex = StringHelper.IndexOfOrdinal(line, "\"", closeTagIndex);

                if (closingQuoteIndex == -1)
                    break;

                var contentStart = openTagIndex + "\"".Length + "DorbevoTempVerbatimOpenTag".Length;
                var content = line.Substring(contentStart, closeTagIndex - contentStart);
                content = content.Replace("DorbevoTempVerbatimDoubleQuote", "\"");

                var quoteIndex = -1;

                // Scans runs of quotes. A run of one or two is left as is. A longer run would end
                // the triple-quoted string, so each quote in it is escaped. For example, a"""b
                // becomes a\"\"\"b, and the scan skips the 6 new characters.
                while (quoteIndex < content.Length && (quoteIndex = content.IndexOf('"', quoteIndex + 1)) > -1)
                {
                    var quoteCount = 1;

                    for (int i = quoteIndex + 1; i < content.Length; i++)
                    {
                        if (content[i] != '"')
                            break;

                        quoteCount++;
                    }

                    // A run touching the end of the content is always escaped, since it would
                    // otherwise merge with the closing """.
                    if (quoteIndex + quoteCount == content.Length)
                    {
                        content = StringHelper.ReplaceAt(content, quoteIndex, quoteCount, StringUtil.Repeat(quoteCount, "\\\""));
                        break;
                    }

                    if (quoteCount > 2)
                    {
                        content = StringHelper.ReplaceAt(content, quoteIndex, quoteCount, StringUtil.Repeat(quoteCount, "\\\""));
                        quoteIndex += quoteCount * 2;
                    }
                    else
                        quoteIndex += quoteCount;
                }

                content = content.Replace("DorbevoTempVerbatimBackslash", "\\\\");
                content = content.Replace("DorbevoTempVerbatimStringLiteralLineJoin", "\r\n");

                // The string is replaced only when FindTripleQuoteConflicts reports nothing for
                // the content. Otherwise the marked text stays as it was.
                if (StringUtil.FindTripleQuoteConflicts(content.TrimStart('\r')).Length == 0)
                    line = StringHelper.ReplaceAt(line, openTagIndex, 1 + closingQuoteIndex - openTagIndex, "\"\"\"" + content + "\"\"\"");
            }

            // After any conversion, a line break is placed after each "\r\n" + concatenation.
            if (converted)
                line = line.Replace("\"\\r\\n\" + ", "\"\\r\\n\" + \r\n");
        }
    }
}
