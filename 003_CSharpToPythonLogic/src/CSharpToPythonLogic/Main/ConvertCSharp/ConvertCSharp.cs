/*
 * Rewrites C# source line by line toward the target language chosen by the ProjectInfoCSharp flags
 * (VB, Java, Python or C++), mostly by reducing newer C# constructs to simpler C# forms.
 * ConvertCode first folds each multi-line verbatim or raw string onto one line using the marker
 * tags, then turns block comments into line comments, and only then walks the lines. That walk
 * joins statements that span lines, splits lines holding several statements, and expands
 * expression-bodied members, switch expressions, null-conditional access and nullable types.
 * Passes share the line list: a consumed line becomes "ignore", and new lines are inserted after
 * the current index so the loops reach them later. The placeholder dictionary and the
 * block-comment indent are static state shared between helpers; ConvertBlockLambdas is a separate
 * public pass over converted text.
 */
using System;
using System.Collections.Generic;
using System.Text;

public static class ConvertCSharp
{
	#region Verbatim Strings

	/// <summary>
	/// These tags are spliced into line text in place of the opening and closing quotes, inner
	/// quotes, backslashes and line breaks of verbatim and raw strings, so a literal that spanned
	/// several source lines ends up as one line.
	/// </summary>
	internal const string TempVerbatim = "ConverterTempVerbatim"; // Must not contain @, ", or any characters that are not valid in C# identifers.
	/// <summary>
	/// Inserted directly after the opening double quote of a folded literal.
	/// </summary>
	internal const string VerbatimOpenTag = TempVerbatim + "OpenTag";
	/// <summary>
	/// Inserted directly before the closing double quote of a folded literal.
	/// </summary>
	internal const string VerbatimCloseTag = TempVerbatim + "CloseTag";
	/// <summary>
	/// Stands for one double quote inside the literal: a doubled quote of a verbatim string or any
	/// quote of a raw string.
	/// </summary>
	internal const string VerbatimDoubleQuote = TempVerbatim + "DoubleQuote";
	/// <summary>
	/// Marks where a source line break was inside the literal; it goes between the text of
	/// consecutive source lines.
	/// </summary>
	internal const string VerbatimLineJoin = TempVerbatim + "StringLiteralLineJoin";
	/// <summary>
	/// Stands for one backslash inside the literal, so no per-line pass can read it as the start of
	/// an escape sequence.
	/// </summary>
	internal const string VerbatimBackslash = TempVerbatim + "Backslash";

	#endregion

	/// <summary>
	/// For targets other than VB and Python, each line of a block comment gets this marker in front
	/// of its text instead of being rewritten as a line comment.
	/// </summary>
	private const string MultilinePreserveMarker = "//Converter multiline preserve";

	/// <summary>
	/// Each symbol here gets a space after the operator keyword, so "operator+" becomes "operator
	/// +".
	/// </summary>
	private static readonly IReadOnlyList<string> OperatorSymbols = new List<string> { "&", "|", "!", "~", "%", "^", "+", "-", "*", "/", "=", "<", ">" };

	/// <summary>
	/// Filled once by the static constructor; EscapeReservedWords prefixes each of these words with
	/// '@'.
	/// </summary>
	private static readonly HashSet<string> EscapedReservedWords = new();
	/// <summary>
	/// Filled only for a VB target; EscapeReservedWords escapes a word from this set only when its
	/// spelling in the line differs from the stored spelling.
	/// </summary>
	private static readonly HashSet<string> CaseInsensitiveReservedWords = new();
	/// <summary>
	/// Prefix and suffix of the names that stand in for interpolation holes, so the first hole of a
	/// line is named "converter_temp1converter_temp".
	/// </summary>
	private const string TempPlaceholder = "converter_temp";
	/// <summary>
	/// Numbers the placeholders of the current line; reset to zero in the finally block of
	/// ConvertVerbatimString.
	/// </summary>
	private static int placeholderCount = 0;
	/// <summary>
	/// Maps each placeholder name to the interpolation text it replaced.
	/// GetClosingInterpolatedDoubleQuoteIndex adds entries, and ConvertVerbatimString puts the text
	/// back and clears the map when its line is done.
	/// </summary>
	private static Dictionary<string, string> Placeholders { get; } = new();
	/// <summary>
	/// Leading whitespace of the line where an unterminated block comment began. Later lines of
	/// that comment that start with the same whitespace keep it in front of the preserve marker.
	/// </summary>
	private static string multilineCommentIndent = "";
	/// <summary>
	/// Words that, found just before get or set, keep EscapeReservedWords from escaping that get or
	/// set.
	/// </summary>
	private static readonly IReadOnlyList<string> RefModifiers = new List<string> { CSharpKeywords.Scoped, CSharpKeywords.Out, CSharpKeywords.Ref + " " + CSharpKeywords.Readonly, CSharpKeywords.Ref, CSharpKeywords.Readonly };
	/// <summary>
	/// Characters FindStatementSplit stops at while scanning a line: the two literal openers, the
	/// statement end, and the brace, bracket and parenthesis openers.
	/// </summary>
	private static readonly char[] StatementDelimiters = { '"', '\'', ';', '}', '{', '[', '(' };
	/// <summary>
	/// Type names whose nested Enumerator type ConvertEnumeratorTypes replaces with IEnumerator of
	/// the element type.
	/// </summary>
	private static readonly IReadOnlyList<string> ListTypeNames = new List<string> { "System.Collections.Generic.List", "List", "System.Collections.Generic.LinkedList", "LinkedList" };
	/// <summary>
	/// Type names whose nested Enumerator type ConvertEnumeratorTypes replaces with IEnumerator of
	/// a DictionaryEntry built from the type arguments.
	/// </summary>
	private static readonly IReadOnlyList<string> DictionaryTypeNames = new List<string> { "Dictionary", "System.Collections.Generic.Dictionary", "SortedDictionary", "System.Collections.Generic.SortedDictionary" };

	/// <summary>
	/// For a VB target all reserved words are sorted into the escaped set or the case-insensitive
	/// set. For other targets only the ReservedWords list is read, and words that are
	/// case-insensitive matches are left out of both sets.
	/// </summary>
	static ConvertCSharp()
	{
		if (ProjectInfoCSharp.TargetIsVB)
		{
			foreach (string key in CsToVbReservedWords.AllReservedWords)
			{
				if (!CsToVbReservedWords.CaseInsensitiveMatches.Contains(key))
					EscapedReservedWords.Add(key);
				else
					CaseInsensitiveReservedWords.Add(key);
			}
		}
		else
			foreach (string key in CsToVbReservedWords.ReservedWords)
				if (!CsToVbReservedWords.CaseInsensitiveMatches.Contains(key))
					EscapedReservedWords.Add(key);
	}

	/// <summary>
	/// Empty on purpose: calling it runs the static constructor first, as the language guarantees
	/// for a class with an explicit static constructor. The constructor runs once per process, so
	/// later changes to the target flags do not rebuild the reserved-word sets.
	/// </summary>
	internal static void Initialize()
	{
	}

	/// <summary>
	/// A while loop reads lines.Count afresh on each pass, because ConvertRawString may insert
	/// lines after the current one and those must be visited too.
	/// </summary>
	private static void ConvertRawStrings(List<string> lines)
	{
		// Starts at -1 because the index is increased at the top of each pass, before any continue
		// can skip the rest of the body.
		int i = -1;
		while (i < lines.Count - 1)
		{
			if (AppCore.IsCancelled) return;

			i++;

			if (lines[i] == "ignore")
				continue;

			string line = lines[i];

			// Comment lines are left alone, so a triple quote inside a comment is not taken as a
			// raw string.
			if (Utility.StartsWithAt(line, 0, CommentsConverter.SourceCommentMarker, true, true))
				continue;

			IndentingCSharp.NormalizeLine(ref line);

			ConvertRawString(ref line, lines, i);

			lines[i] = line;
		}
	}

	/// <summary>
	/// Turns a raw string literal opened on this line into one regular-quoted literal carrying the
	/// marker tags. Its content lines and its closing-delimiter line are folded into this line and
	/// set to "ignore". If no closing delimiter is found on a later line, the literal is left as it
	/// is.
	/// </summary>
	private static void ConvertRawString(ref string line, List<string> lines, int lineIndex)
	{
		// Only the first triple quote outside existing strings is handled on each call.
		int startIndex = Utility.IndexOfOutsideStrings(line, "\"\"\"", 0, true);
		if (startIndex == -1)
			return;

		int numOfDollarSigns = 0;

		// Counts the run of '$' signs just before the quotes; their number sets how many braces
		// open an interpolation hole.
		if (startIndex > 0)
		{
			int dollarIndex = -1;

			for (int i = startIndex - 1; i > 0; i--)
			{
				if (line[i] == '$')
				{
					numOfDollarSigns++;
					dollarIndex = i;
				}
				else if (numOfDollarSigns > 1)
				{
					line = StringBuilderCSharp.ReplaceAt(line, dollarIndex, numOfDollarSigns, "$");
					startIndex -= numOfDollarSigns - 1;
					break;
				}
				else
					break;
			}
		}

		// The delimiter is at least three quotes and grows by each further quote, so a literal
		// opened with four quotes must also be closed by four.
		int numOfDoubleQuotes = 3;
		string stringDelimiter;

		int endIndex = startIndex + "\"\"\"".Length;
		if (endIndex == line.Length)
			stringDelimiter = "\"\"\"";
		else
		{
			for (int i = endIndex; i < line.Length; i++)
			{
				if (line[i] != '\"')
					break;
				numOfDoubleQuotes++;
				endIndex++;
			}

			stringDelimiter = Utility.Repeat(numOfDoubleQuotes, "\"");

			// If text follows the opening delimiter, the literal may also close on this line.
			if (endIndex != line.Length) // Test for cases where the raw string also ends on the same line.
			{
				int index = StringBuilderCSharp.IndexOf(line, stringDelimiter, endIndex);

				if (index > -1)
				{
					// When more quotes follow the found closing delimiter, the index moves right
					// by one for each of them while a full delimiter still starts one place
					// further on, so the extra quotes stay in the content.
					if (index + stringDelimiter.Length < line.Length)
						for (int i = index + stringDelimiter.Length; i < line.Length; i++)
						{
							if (line[i] != '"' || !StringBuilderCSharp.StartsWith(line.Substring(index + 1), stringDelimiter))
								break;
							index++;
						}
					// Splits a one-line raw string into three lines so the multi-line path below
					// can handle it. For example, var s = """abc"""; becomes var s = """, then
					// abc, then """;.
					string text = line.Substring(endIndex, index - endIndex);
					string lineEnd = line.Substring(index + stringDelimiter.Length);

					// Put the text and the rest of the line on the following lines.
					lines.Insert(lineIndex + 1, text);
					lines.Insert(lineIndex + 2, stringDelimiter + lineEnd);
					line = line.Substring(0, endIndex);
				}
				else // The string is not terminated.
					return;
			}
		}

		int lastIndex = -1;

		int count = -1;

		string tempLineEnd = "";

		// The closing line is the first later line whose text, after leading whitespace, starts
		// with the delimiter. Its indentation width is recorded because that much indentation is
		// removed from every content line.
		for (int i = lineIndex + 1; i < lines.Count; i++)
		{
			string nextLine = lines[i].TrimEnd();

			if (StringBuilderCSharp.StartsWith(nextLine.TrimStart(), stringDelimiter))
			{
				lastIndex = i;
				count = Utility.LeadingWhitespace(nextLine).Length;
				tempLineEnd = nextLine.TrimStart().Substring(stringDelimiter.Length);
				break;
			}
		}

		// With no closing line the method returns, leaving only the '$' run collapsed.
		if (lastIndex == -1) // Not terminated properly.
			return;

		// The opening quotes become one quote plus the open tag, so the literal now looks like an
		// ordinary string.
		line = StringBuilderCSharp.ReplaceAt(line, startIndex, numOfDoubleQuotes, "\"" + VerbatimOpenTag);

		for (int i = lineIndex + 1; i < lastIndex; i++)
		{
			// Lines already consumed by an earlier literal are skipped.
			if (lines[i] == "ignore")
				continue;

			string text = lines[i].TrimEnd();

			// Each content line is consumed here; its text is appended to the opening line below.
			lines[i] = "ignore";

			// With N dollar signs an interpolation hole is exactly N braces, while fewer braces
			// are literal text. Holes get temporary tokens, the remaining braces are doubled, and
			// the tokens become single braces, which gives the one-dollar form. With two signs,
			// {{{x}}} becomes {{{x}}} again: a literal brace, the hole x, and a literal brace.
			if (numOfDollarSigns > 0) // Handle interpolated.
			{
				string openDelimiter = Utility.Repeat(numOfDollarSigns, "{");
				string closeDelimiter = Utility.Repeat(numOfDollarSigns, "}");

				bool exitOuterLoop = false;
				int idx = -1;

				while ((idx = text.IndexOf('{', idx + 1)) > -1)
				{
					// Takes a run of opening braces only where its last N braces start at idx, so
					// in a longer run the hole is the innermost N braces.
					if (Utility.StartsWithAt(text, idx, openDelimiter, false, true) && (idx + openDelimiter.Length == text.Length || text[idx + openDelimiter.Length] != '{'))
					{
						// The closing run is the first run of N closing braces after the opener.
						int closeIndex = StringBuilderCSharp.IndexOf(text, closeDelimiter, idx + 1);
						if (closeIndex > -1)
						{
							text = StringBuilderCSharp.ReplaceAt(text, closeIndex, closeDelimiter.Length, "tempdelimclose");
							text = StringBuilderCSharp.ReplaceAt(text, idx, openDelimiter.Length, "tempdelimopen");
						}
						else if (i + 1 < lastIndex)
						{
							// The interpolation continues on the next line:
							lines[i + 1] = text + lines[i + 1].TrimStart();
							exitOuterLoop = true;
						}
					}
				}

				if (exitOuterLoop)
					continue;

				text = text.Replace("{", "{{");
				text = text.Replace("}", "}}");

				text = text.Replace("tempdelimopen", "{");
				text = text.Replace("tempdelimclose", "}");
			}

			// Removes the closing delimiter's indentation width. A line with less indentation
			// loses all its leading whitespace, and an empty line stays empty.
			if (Utility.LeadingWhitespace(text).Length >= count)
				text = text.Substring(count);
			else if (text.Length > 0)
				text = text.TrimStart(); // Handle cases where the indentation is less than the closing delimiter's.

			// Raw strings have no escapes, so every quote and backslash is kept as a literal
			// character by turning it into a tag.
			text = text.Replace("\"", VerbatimDoubleQuote);
			text = text.Replace("\\", VerbatimBackslash);

			// A join marker goes before every content line except the first, which is appended
			// directly after the open tag. Content lines a and b give OpenTag, a, LineJoin, b.
			if (!Utility.EndsWithAt(line, line.Length - 1, VerbatimOpenTag, false, true))
				line = line + VerbatimLineJoin;

			line = line + text;
		}

		// The literal is closed with the close tag and a quote, and anything that followed the
		// delimiter on the closing line, such as ";", is kept after it.
		line = line + VerbatimCloseTag + "\"";

		line = line + tempLineEnd;

		// Delete the closing delimiter line.
		lines[lastIndex] = "ignore";
	}

	/// <summary>
	/// Uses the same revisiting while loop as ConvertRawStrings, since folding a literal rewrites
	/// later lines.
	/// </summary>
	private static void ConvertVerbatimStrings(List<string> lines)
	{
		int i = -1;
		while (i < lines.Count - 1)
		{
			if (AppCore.IsCancelled) return;

			i++;

			if (lines[i] == "ignore")
				continue;

			string line = lines[i];

			if (Utility.StartsWithAt(line, 0, CommentsConverter.SourceCommentMarker, true, true))
				continue;

			IndentingCSharp.NormalizeLine(ref line);

			// Normalize @$" to $@":
			line = Utility.ReplaceOutsideStrings(line, "@$\"", "$@\"", true, true);

			ConvertVerbatimString(ref line, lines, i);

			lines[i] = line;
		}
	}

	/// <summary>
	/// Handles each verbatim string of the line in turn. The '@' is removed and the open tag
	/// inserted, the closing quote is found, and following lines are pulled in with join markers
	/// when the literal spans lines. Then the close tag is inserted, and inner backslashes and
	/// doubled quotes become tags. findCloseDoubleQuotes is kept pointing at the closing quote
	/// through every edit, because it bounds the inner replacements and starts the search for the
	/// next literal.
	/// </summary>
	private static void ConvertVerbatimString(ref string line, List<string> lines, int lineIndex)
	{
		try
		{
			// First line not yet consumed. It is moved past each consumed line, so a second
			// multi-line literal on the joined line continues where the first stopped.
			int start = lineIndex + 1;

			// Set to -2 so the first search for "@\"" starts at index 0.
			int findCloseDoubleQuotes = -2;

			int index;
			while (findCloseDoubleQuotes + 2 < line.Length && (index = Utility.IndexOfCode(line, "@\"", findCloseDoubleQuotes + 2, true)) > -1)
			{
				if (AppCore.IsCancelled) return;

				bool isInterpolated = index > 0 && line[index - 1] == '$';

				// With the '@' at index, removing it leaves the opening quote at index and the tag
				// goes right after it. $@"a" becomes $"OpenTaga" before the closing quote is
				// handled.
				line = line.Remove(index, 1);
				line = line.Insert(index + 1, VerbatimOpenTag);

				if (isInterpolated)
					findCloseDoubleQuotes = GetClosingInterpolatedDoubleQuoteIndex(ref line, index + 1);
				else
				{
					// If the quote ends the line there is nothing to search, and -1 sends the code
					// into the continuation loop.
					if (index + 1 < line.Length)
						findCloseDoubleQuotes = StatementInfo.IndexOfClosingDoubleQuote(line, index + 1);
					else
						findCloseDoubleQuotes = -1;
				}

				if (findCloseDoubleQuotes == -1)
				{
					for (int i = start; i < lines.Count; i++)
					{
						bool isMultilineInterpolated;

						// An interpolated literal whose hole is still open at the end of the line
						// continues inside code, not inside text. Doubled braces are skipped
						// because they are escaped literal braces.
						if (isInterpolated) // An interpolation that is not closed on this line continues on the next line.
						{
							isMultilineInterpolated = false;
							int idx = -1;
							while ((idx = line.IndexOf('{', idx + 1)) > -1)
							{
								if (idx + 1 < line.Length && line[idx + 1] == '{')
									idx++;
								else if (InterpolatedStringConverter.GetInterpolationEndIndex(line, idx) == -1)
								{
									isMultilineInterpolated = true;
									break;
								}
							}
						}
						else
							isMultilineInterpolated = false;

						// The old end of the line is remembered so the search for the closing
						// quote resumes there and does not rescan text already checked.
						int lastCharIndex = line.Length - 1;

						if (isMultilineInterpolated)
						{
							// Move everything to one line:
							line = line + lines[i].Trim();

							// Again find the closing double quote.
							findCloseDoubleQuotes = GetClosingInterpolatedDoubleQuoteIndex(ref line, lastCharIndex);
						}
						else
						{
							// Join the lines with the line join marker.
							line = line + VerbatimLineJoin + lines[i];

							// Again find the closing double quote.
							if (isInterpolated)
								findCloseDoubleQuotes = GetClosingInterpolatedDoubleQuoteIndex(ref line, lastCharIndex + VerbatimLineJoin.Length);
							else
								findCloseDoubleQuotes = StatementInfo.IndexOfClosingDoubleQuote(line, lastCharIndex + VerbatimLineJoin.Length);
						}

						// Delete the line:
						lines[i] = "ignore";

						if (findCloseDoubleQuotes > -1)
						{
							start = i + 1;
							break;
						}
					}
				}

				// If no closing quote exists anywhere, the line keeps its open tag without a close
				// tag, and the finally block still restores the placeholders.
				if (findCloseDoubleQuotes == -1)
					return; // Invalid syntax. There is no closing double quote.

				// After the insertion the index moves past the tag, so it again points at the
				// closing quote.
				line = line.Insert(findCloseDoubleQuotes, VerbatimCloseTag);

				findCloseDoubleQuotes += VerbatimCloseTag.Length;

				// Handle a string split across lines:
				int idx2 = -1;
				// A "+ \"\" +" outside strings shrinks to "+", which shortens the line by five
				// characters, so the closing index is moved back by five.
				while ((idx2 = Utility.IndexOfOutsideStrings(line, "+ \"\" +", idx2 + 1, true)) > -1)
				{
					line = StringBuilderCSharp.ReplaceAt(line, idx2, "+ \"\" +".Length, "+");
					findCloseDoubleQuotes -= "+ \"\" +".Length - "+".Length;
				}

				// Handle any back slashes in the string literal:
				{
					// Starts one before index so the first IndexOf begins at index + 1. Each
					// backslash up to the closing quote becomes a tag, and the closing index grows
					// by the tag length minus one.
					int idx = index - 1;
					while (idx + 2 < line.Length && (idx = line.IndexOf('\\', idx + 2)) > -1)
					{
						if (idx > findCloseDoubleQuotes)
							break;

						line = StringBuilderCSharp.ReplaceAt(line, idx, 1, VerbatimBackslash);
						findCloseDoubleQuotes += VerbatimBackslash.Length - 1;
					}
				}

				// Handle any double quotes in the string literal:
				{
					// Each doubled quote inside the literal becomes one VerbatimDoubleQuote tag.
					// The scan stops once a pair reaches the closing quote, so a closing quote
					// followed by another quote is not swallowed.
					int idx = index;
					while (idx + 2 < line.Length && (idx = StringBuilderCSharp.IndexOf(line, "\"\"", idx + 2)) > -1)
					{
						if (idx + 1 >= findCloseDoubleQuotes)
							break;

						line = StringBuilderCSharp.ReplaceAt(line, idx, 2, VerbatimDoubleQuote);
						findCloseDoubleQuotes += VerbatimDoubleQuote.Length - 2;
					}
				}
			}
		}
		finally
		{
			// Runs on every exit, including the early returns. It puts back the interpolation text
			// that GetClosingInterpolatedDoubleQuoteIndex replaced, and resets the numbering so
			// the next line's placeholders start at 1 again.
			foreach (string key in Placeholders.Keys)
				line = line.Replace(key, Placeholders[key]);

			// Start anew for next line.
			placeholderCount = 0;
			Placeholders.Clear();
		}
	}

	/// <summary>
	/// Returns the index of the quote that closes an interpolated verbatim string, or -1. Doubled
	/// quotes are skipped. A quote that lies inside a hole, between its '{' and matching '}', does
	/// not count: the whole hole is replaced with a placeholder in line and recorded in
	/// Placeholders, and the search goes on after it. The caller must restore the placeholders
	/// later.
	/// </summary>
	private static int GetClosingInterpolatedDoubleQuoteIndex(ref string line, int startIndex)
	{
		// Find the index of the closing double quote of an interpolated verbatim string.
		int index = startIndex;
		while ((index = line.IndexOf('"', index + 1)) > -1)
		{
			if (index < line.Length - 1 && line[index + 1] == '"')
			{
				// Skip any escaped double quote "":
				index++;
				continue;
			}

			int bracket1 = line.LastIndexOf('{', index);

			// Only a brace after the search start can open a hole of this literal; with no such
			// brace the quote closes the string.
			if (bracket1 > startIndex)
			{
				// A brace preceded by another brace is an escaped literal brace, so the quote is
				// taken as the closing one.
				if (line[bracket1 - 1] == '{')
					return index;

				int bracket2 = BracketMatching.GetClosingIndex(line, bracket1);

				// The quote is inside a hole only if that hole's closing brace lies beyond the
				// quote.
				if (bracket2 > -1 && bracket2 > index)
				{
					// The double quote is inside an interpolation, so replace the interpolation temporarily.
					placeholderCount++;
					string replace = TempPlaceholder + placeholderCount.ToString() + TempPlaceholder;
					int count = 1 + bracket2 - bracket1;
					Placeholders.Add(replace, line.Substring(bracket1, count));
					line = StringBuilderCSharp.ReplaceAt(line, bracket1, count, replace);
					// Resumes just before the end of the placeholder, so the next IndexOf starts
					// after it.
					index = bracket1 + replace.Length - 1;
					continue;
				}

				return index;
			}
			else
				return index;
		}

		return -1; // Not found.
	}

	/// <summary>
	/// Main entry: converts a whole file or snippet and returns the result text joined with "\r\n".
	/// codeLineCount receives the line count minus blank and comment lines. The result is "" when
	/// cancelled. It is a whole-file unconverted result when a statement is split by conditional
	/// compilation, and the commented-out source with an error when a non-snippet file has no type
	/// declarations.
	/// </summary>
	public static string ConvertCode(string code, out int codeLineCount, bool isSnippet, bool unusedOption, string filePath, bool skipReservedWords = false)
	{
		// Start time in milliseconds, used only for the trace log at the end.
		int startTime = Environment.TickCount;

		codeLineCount = 0;

		CodeNormalizer.Normalize(ref code);

		List<string> lines = Utility.SplitLines(code);

		// Extra per-line normalizers run only when some are configured, and only on non-empty
		// lines; a line is replaced only when NormalizeLine reports a change.
		if (ConversionSettings.LineNormalizers.Count > 0)
			for (int i = 0; i < lines.Count; i++)
				if (lines[i].Length > 0)
				{
					string line = lines[i];
					if (CodeNormalizer.NormalizeLine(ref line))
						lines[i] = line;
				}

		// Both string passes run before the comment pass, so its outside-strings searches see each
		// multi-line literal whole on one line.
		ConvertVerbatimStrings(lines);

		ConvertRawStrings(lines);

		ConvertMultilineComments(lines);

		// The capacity is set to the input length to reduce buffer growth while appending.
		StringBuilder textResult = new StringBuilder(code.Length); // Approximate the size to eliminate reallocations.

		int blankLineCount = 0;

		int commentCount = 0;

		// Indentation of each open brace; FindStatementSplit pushes and pops it, and
		// StatementBlocks.SplitLine also receives it.
		Stack<string> braceIndents = new Stack<string>();

		// A statement that continues on the next line is held in joinedText and put in front of
		// the next non-blank code line instead of being written.
		bool joinNextLine = false;
		string joinedText = "";

		bool inEnumBody = false;

		// Set by StatementBlocks.SplitLine. While it is above zero, lines skip interpolated string
		// conversion and the first group of normalizations, which they have already had.
		int linesToSkip = 0;

		// Stays false for a file made only of top-level statements, which triggers the whole-file
		// fallback after the loop.
		bool hasTypeDeclarations = false;

		bool traceEnabled = ConversionTrace.IsEnabled;

		int i2 = -1;
		// Re-reads lines.Count on each pass because many steps insert lines after the current one.
		while (i2 < lines.Count - 1)
		{
			if (AppCore.IsCancelled) return "";

			// Starts error collection for this line; FlushErrors later writes the collected errors
			// ahead of the line.
			ConversionError.BeginLine();

			string comment = "";

			try
			{
				i2++;
				// A copy of the index that ConvertEmbeddedStatements and ConvertNullConditional
				// may move forward; i2 itself is left unchanged by those calls.
				int lineIndex = i2;

				// Only zero-width spaces at the end of the line are removed.
				string line = lines[i2].TrimEnd('\u200B');

				if (line == "ignore")
					continue;

				// A trailing ";;" loses one semicolon unless the last character is inside a
				// literal.
				if (StringBuilderCSharp.EndsWith(line, ";;") && !Utility.IsInsideLiteral(line, line.Length - 1))
					line = line.Substring(0, line.Length - 1);

				if (traceEnabled)
					ConversionTrace.TraceLine(line, "CleanupPass", filePath, false);

				IndentingCSharp.NormalizeLine(ref line);

				bool skipLine;
				if (linesToSkip > 0)
				{
					linesToSkip--;
					skipLine = true;
				}
				else
					skipLine = false;

				// Convert tabs at the beginning of a line to indentation.
				if (line.Length > 0)
				{
					// Comment lines only have tabs in their leading indentation replaced; code
					// lines have every tab outside strings replaced.
					if (Utility.StartsWithAt(line, 0, CommentsConverter.SourceCommentMarker, true, true))
					{
						if (StringBuilderCSharp.IndexOf(line, "\t") > -1)
						{
							int length = line.Length;

							ReadOnlySpan<char> trimmedString = line.AsSpan().TrimStart();
							int indentLength = length - trimmedString.Length;

							line = line.Substring(0, indentLength).Replace("\t", IndentingCSharp.Indent) + line.Substring(indentLength);
						}
					}
					else
						line = Utility.ReplaceOutsideStrings(line, "\t", IndentingCSharp.Indent, true, true);
				}

				// Comment lines are written out as they are, after the marker and target
				// adjustments below.
				if (Utility.StartsWithAt(line, 0, CommentsConverter.SourceCommentMarker, true, true)) // This comment line is copied over to the output.
				{
					if (Utility.StartsWithAt(line, 0, "///", true, true) && !Utility.StartsWithAt(line, 0, "////", true, true))
					{
						// For a C++ target a "</summary>" line is dropped when the next line is
						// not a doc comment line.
						if (ProjectInfoCSharp.TargetIsCpp && line.Trim().TrimStart('/').Trim() == "</summary>" && i2 + 1 < lines.Count && !Utility.StartsWithAt(lines[i2 + 1], 0, "///", true, true))
							continue;
					}
					else
					{
						// Only non-doc comment lines count toward the comment total that is
						// subtracted from codeLineCount.
						commentCount++;

						if (CommentsConverter.SourceCommentMarker != CommentsConverter.CommentMarker)
							line = Utility.ReplaceOutsideStrings(line, CommentsConverter.SourceCommentMarker, CommentsConverter.CommentMarker, false, true);

						// For a C++ target a comment whose text starts with '#' gets one more '/',
						// so //# becomes ///#.
						if (ProjectInfoCSharp.TargetIsCpp && Utility.StartsWithAt(line, 0, CommentsConverter.CommentMarker + "#", true, true))
							line = Utility.LeadingWhitespace(line) + "/" + line.TrimStart();
					}

					// While a statement is being joined, comment lines between its pieces are left
					// out of the output.
					if (joinNextLine)
						continue;
				}
				else if (Utility.StartsWithAt(line, 0, '#', true)) // Compiler directives.
				{
					// Directives lose their trailing comment first, so the directive handlers see
					// only the directive text.
					CommentsConverter.ExtractComment(ref line, out comment);

					PreprocessingIDCSharp.HandleConditionalDirective(line, lines, i2, out bool handledLine);
					if (handledLine) continue;

					PreprocessingIDCSharp.HandleDefineDirective(line, lines, i2, out handledLine);
					if (handledLine) continue;

					PragmaConverter.ConvertPragma(ref line);
					if (line.Length == 0)
						continue;
				}
				else
				{
					// OriginalLine is what the catch block writes out if converting this line
					// throws.
					LineState.OriginalLine = line;
					LineState.SourceLine = line;

					// Remove attributes on type parameters:
					int firstBracket = -1;
					// Removes attributes on type parameters: class C<[A] T> becomes class C<T>,
					// and an error is recorded. The space after ']' is removed before the
					// bracketed text.
					while ((firstBracket = Utility.IndexOfOutsideStrings(line, "<[", firstBracket + 1, true)) > -1)
					{
						if (BracketMatching.GetClosingAngleIndex(line, firstBracket) > -1)
						{
							int attributeBracket = firstBracket + 1;
							int firstClose = BracketMatching.GetClosingIndex(line, attributeBracket);
							if (firstClose > -1)
							{
								if (line[firstClose + 1] == ' ')
									line = line.Remove(firstClose + 1, 1);
								line = line.Remove(attributeBracket, 1 + firstClose - attributeBracket);

								ConversionError.AddError(ErrorDescription.AttributeOnTypeParameter);
							}
						}
					}

					if (!skipLine)
						InterpolatedStringConverter.Convert(ref line, lines, i2);

					CommentsConverter.ExtractComment(ref line, out comment);

					bool skipToOutput = false;

					if (!skipLine)
					{
						line = Utility.ReplaceOutsideStrings(line, "'\\e'", "'\\u001b'", true, true);

						// The held text is joined with a single space. Blank lines between the
						// pieces are skipped and do not end the join.
						if (joinNextLine)
						{
							if (string.IsNullOrWhiteSpace(line))
								continue;
							line = joinedText + " " + line.Trim();
							joinNextLine = false;
							joinedText = "";
						}

						if (line.Trim() == "{;") // For the case of the one-liner "{;".
							line = Utility.LeadingWhitespace(line) + "{";

						line = Utility.ReplaceAllOutsideStrings(line, "} ;", "};", true, true);

						// Normalize the order of ref modifiers:
						line = Utility.ReplaceWord(line, CSharpKeywords.Readonly + " " + CSharpKeywords.Ref, CSharpKeywords.Ref + " " + CSharpKeywords.Readonly, false, true);
						line = Utility.ReplaceWord(line, CSharpKeywords.Ref + " " + CSharpKeywords.Scoped, CSharpKeywords.Scoped + " " + CSharpKeywords.Ref, false, true);

						NormalizeModifierOrder(ref line);

						Utility.NormalizeSpaces(ref line);

						line = Utility.ReplaceWord(line, CSharpKeywords.NewArray + " [", CSharpKeywords.NewArray + "[", false, true);

						ConvertToDestinationLanguage.ConvertAnonymousMethods(ref line);
						// In a snippet, a line converted as a lambda statement skips the rest of
						// the rewriting and goes straight to output.
						if (isSnippet && ConvertToDestinationLanguage.ConvertLambdaStatement(ref line))
							skipToOutput = true;
						else
							LineState.OriginalLine = line;
					}

					if (!skipToOutput)
					{
						// Whitespace-only lines and lines made only of NUL characters count as
						// blank; the NUL-only ones are also emptied.
						if (string.IsNullOrWhiteSpace(line))
							blankLineCount++;
						else if (line.Trim().Trim('\0').Length == 0)
						{
							line = "";
							blankLineCount++;
						}
						else
						{
							// An event whose initializer is an empty delegate loses the
							// initializer: public event EventHandler E = delegate { }; becomes
							// public event EventHandler E;.
							if (StatementInfo.IsEventDeclaration(line) && StringBuilderCSharp.EndsWith(StringBuilderCSharp.RemoveSpaces(line), "=delegate{};"))
							{
								int equalIdx = line.LastIndexOf('=');

								line = line.Substring(0, equalIdx).TrimEnd() + ";";
							}

							string nextLine = "";

							// The next non-empty line, with its trailing comment removed, drives
							// the split and join decisions below.
							int nextLineIndex = ConvertToDestinationLanguage.NextNonEmptyLineIndex(lines, i2 + 1, true);

							if (nextLineIndex > -1)
							{
								nextLine = lines[nextLineIndex].Trim();
								CommentsConverter.ExtractComment(ref nextLine, out string _);
							}

							// Move an attribute line that is separated from its target by blank or comment lines:
							if (Utility.StartsWithAt(line, 0, '[', true) && Utility.EndsWithAt(line, line.Length - 1, ']', true))
							{
								string attributeText = StringBuilderCSharp.RemoveSpaces(line.TrimStart());
								if (!StringBuilderCSharp.StartsWith(attributeText, "[assembly") && !StringBuilderCSharp.StartsWith(attributeText, "[module"))
								{
									bool moved = false;

									bool separatorFound = false;

									for (int i = i2 + 1; i < lines.Count; i++)
									{
										string targetLine = lines[i].Trim();

										if (targetLine.Length == 0 || StringBuilderCSharp.StartsWith(targetLine, CommentsConverter.SourceCommentMarker))
											separatorFound = true;
										else
										{
											if (!separatorFound)
												break;

											lines[i] = Utility.LeadingWhitespace(lines[i]) + line.Trim() + " " + targetLine;

											moved = true;

											break;
										}
									}

									if (moved)
										continue;
								}
							}

							// Convert anonymous methods to lambdas:
							int delegateIndex = -1;

							// Rewrites anonymous methods as lambdas: delegate (int x) { becomes
							// (int x) => {, and delegate { becomes () => {. The arrow is inserted
							// after the parameter list before the keyword is removed, because
							// removing the keyword first would shift the closing parenthesis
							// index.
							while ((delegateIndex = Utility.IndexOfWord(line, "delegate", delegateIndex + 1, true)) > -1)
							{
								if (AppCore.IsCancelled) return "";

								int idx = delegateIndex + "delegate".Length;

								if (idx < line.Length)
								{
									char c = Utility.NextNonSpaceChar(line, idx);
									if (c == '(')
									{
										int openParen = line.IndexOf('(', idx);
										int closeParen = BracketMatching.GetClosingIndex(line, openParen);
										if (closeParen > -1)
										{
											line = line.Insert(closeParen + 1, " =>");
											line = line.Remove(delegateIndex, "delegate".Length);
										}
									}
									else if (c == '{')
									{
										line = StringBuilderCSharp.ReplaceAt(line, delegateIndex, "delegate".Length, "() =>"); // Anonymous method without parameters.
									}
								}
								else
								{
									// The '{' may be on a later line.
									int braceLine = ConvertToDestinationLanguage.NextNonEmptyLineIndex(lines, i2 + 1, true);

									if (braceLine > -1 && Utility.StartsWithAt(lines[braceLine], 0, '{', true))
									{
										line = StringBuilderCSharp.ReplaceAt(line, delegateIndex, "delegate".Length, "() =>");
									}
								}
							}

							FindStatementSplit(ref line, nextLine, lines, ref nextLineIndex, braceIndents, inEnumBody, out bool needsJoin, out int splitIndex, out int _);

							// A statement still open on the last line cannot be joined, so it is
							// commented out with an invalid-syntax error.
							if (needsJoin && i2 == lines.Count - 1) // Only possible with a syntax problem in the code.
							{
								ConversionError.AddError(ErrorDescription.InvalidSyntax);
								line = CommentsConverter.CommentOut(line);
								needsJoin = false;
							}

							// A split writes the first part now; StatementBlocks.SplitLine puts
							// the rest into the list and sets linesToSkip.
							if (splitIndex > -1)
								StatementBlocks.SplitLine(ref line, splitIndex, lines, i2, ref linesToSkip, ref comment, braceIndents);
							else if (lines.Count > i2 + 1 && nextLine.Length > 0) // Not last line case.
							{
								if (needsJoin)
								{
									bool isAttributeLine = false;

									// When blank or comment lines come before the next code line
									// and that line is #if, #elif, #else or #endif, the statement
									// would be split by conditional compilation. Outside an
									// attribute line or an enum body, the whole file is returned
									// unconverted.
									if (nextLineIndex > i2 + 1)
									{
										int codeLineIndex = ConvertToDestinationLanguage.NextCodeLineIndex(lines, i2 + 1);
										string directive = StringBuilderCSharp.RemoveSpaces(lines[codeLineIndex]);
										if (directive.StartsWith('#'))
										{
											if (StringBuilderCSharp.StartsWith(directive, "#if") || StringBuilderCSharp.StartsWith(directive, "#elif") || StringBuilderCSharp.StartsWith(directive, "#else") || StringBuilderCSharp.StartsWith(directive, "#endif"))
											{
												if (Utility.StartsWithAt(line, 0, '[', true))
												{
													int bracketStart = line.IndexOf('[');
													if (BracketMatching.GetClosingIndex(line, bracketStart) == line.Length - 1)
														isAttributeLine = true;
												}

												if (!isAttributeLine && !inEnumBody)
												{
													// A statement that is split by conditional compilation cannot be converted.
													AppCore.ReportUnconvertible(line, filePath, i2);
													return IndentingCSharp.GetUnconvertedResult(line, filePath);
												}
											}
										}
									}

									// The line is held for joining instead of being written. Its
									// trailing comment is dropped, and its collected errors are
									// flushed now so they appear before the joined statement.
									if (!isAttributeLine)
									{
										// Join this line with the next line.
										joinNextLine = true;
										joinedText = line;
										if (comment.Length > 0)
											comment = "";
										ConversionError.FlushErrors(textResult);
										continue;
									}
								}
								else
								{
									joinNextLine = false;
									joinedText = "";
								}
							}

							ConvertToDestinationLanguage.ConvertExpressions(ref line);
							ConvertToDestinationLanguage.ConvertLiterals(ref line);

							// When this returns true the line was rewritten into inserted lines or
							// commented out. Only the commented-out form is still written here;
							// otherwise the line is skipped because its replacement comes later in
							// the list.
							if (ConvertSwitchExpression(ref line, lines, ref i2))
							{
								if (!Utility.StartsWithAt(line, 0, CommentsConverter.CommentMarker, true, true))
									continue;
							}
							else
							{
								// Enum body tracking: it starts at an enum declaration whose next
								// line opens a block and ends at a line that is only "}" or "};".
								// FindStatementSplit treats lines inside it differently.
								if (inEnumBody)
								{
									if (line.Trim() == "}" || line.Trim() == "};")
										inEnumBody = false;
								}
								else if (StatementInfo.IsEnumDeclaration(line) && BlockFinder.NextLineStartsBlock(line, lines, i2))
									inEnumBody = true;

								ConvertExpressionBodiedMember(ref line, lines, i2);

								// Constructor initializers become the first statement of the body,
								// except for a Java target.
								if (!ProjectInfoCSharp.TargetIsJava && SplitConstructorInitializer(ref line, out string initializer))
									MoveConstructorInitializerIntoBody(line, initializer, lines, i2);

								LineState.OriginalLine = line;

								// Remove attribute targets:
								int attributeIndex = -1;
								// Removes attribute targets: [field: NonSerialized] becomes
								// [NonSerialized].
								while ((attributeIndex = Utility.IndexOfOutsideStrings(line, '[', attributeIndex + 1)) > -1)
								{
									if (AppCore.IsCancelled) return "";

									if (attributeIndex + 1 == line.Length)
										break;

									string afterBracket = line.Substring(attributeIndex + 1).TrimStart();
									if (StringBuilderCSharp.StartsWith(afterBracket, "property:") || StringBuilderCSharp.StartsWith(afterBracket, "method:") || StringBuilderCSharp.StartsWith(afterBracket, "type:") || StringBuilderCSharp.StartsWith(afterBracket, "field:") || StringBuilderCSharp.StartsWith(afterBracket, "event:"))
									{
										int colonIndex = line.IndexOf(':', attributeIndex + 1);
										line = line.Substring(0, attributeIndex + 1) + line.Substring(colonIndex + 1).TrimStart();
									}
								}

								// Lines holding only a brace skip the remaining rewrites.
								if (line.Trim() != "{" && line.Trim() != "}")
								{
									// Expand the unsigned right shift assignment:
									int shiftIndex = Utility.IndexOfOutsideStrings(line, ">>>=", 0, true);
									if (shiftIndex > -1)
									{
										string leftOperand = ConvertToDestinationLanguage.GetLeftOperand(line, shiftIndex, SmartBoundaryOptions.None).Trim();
										string rightOperand = ConvertToDestinationLanguage.GetRightOperand(line, shiftIndex + ">>>=".Length - 1, SmartBoundaryOptions.None).Trim();
										int leftIndex = StringBuilderCSharp.LastIndexOf(line, leftOperand, shiftIndex);
										int rightEnd = StringBuilderCSharp.IndexOf(line, rightOperand, shiftIndex) + rightOperand.Length;
										line = StringBuilderCSharp.ReplaceAt(line, leftIndex, rightEnd - leftIndex, leftOperand + " = " + leftOperand + " >>> " + rightOperand);
									}

									ConvertIndexInitializers(ref line);

									// The readonly modifier on an accessor is removed. An error is
									// recorded only when the accessor has a body, that is, when
									// the line does not end with ';'.
									int readonlyGetIndex = Utility.IndexOfWord(line, "readonly get", 0, true);
									if (readonlyGetIndex > -1)
									{
										if (!line.EndsWith(';'))
											ConversionError.AddError(ErrorDescription.NoEquivalentToReadOnlyStructMembers);
										line = line.Remove(readonlyGetIndex, "readonly ".Length);
									}

									int readonlySetIndex = Utility.IndexOfWord(line, "readonly set", 0, true);
									if (readonlySetIndex > -1)
									{
										if (!line.EndsWith(';'))
											ConversionError.AddError(ErrorDescription.NoEquivalentToReadOnlyStructMembers);
										line = line.Remove(readonlySetIndex, "readonly ".Length);
									}

									if (!skipReservedWords)
										EscapeReservedWords(ref line);

									// For VB, Java and Python targets the "is not null" pattern is
									// matched in its @not form.
									line = Utility.ReplaceWord(line, "is null", "== null", true, true);
									if (ProjectInfoCSharp.TargetIsVB || ProjectInfoCSharp.TargetIsJava || ProjectInfoCSharp.TargetIsPython)
										line = Utility.ReplaceWord(line, "is @not null", "!= null", true, true);
									else
										line = Utility.ReplaceWord(line, "is not null", "!= null", true, true);

									// An init accessor becomes set, both in its short form and
									// when a body block follows.
									if (line.TrimStart() == "init;")
										line = Utility.LeadingWhitespace(line) + "set;";
									else if (line.TrimStart() == "init" && BlockFinder.NextLineStartsBlock(line, lines, i2))
										line = Utility.LeadingWhitespace(line) + "set";

									line = Utility.ReplaceWord(line, "throw new()", "throw new System.Exception()", true, true);

									// Remove the static modifier of static lambdas:
									if (ProjectInfoCSharp.TargetIsCpp || ProjectInfoCSharp.TargetIsVB || ProjectInfoCSharp.TargetIsPython)
									{
										int staticIndex = -1;
										while ((staticIndex = Utility.IndexOfWord(line, CSharpKeywords.Static, staticIndex + 1, true)) > -1)
										{
											bool isStaticLambda = false;
											int afterStatic = staticIndex + CSharpKeywords.Static.Length;
											if (Utility.NextNonSpaceChar(line, afterStatic) == '(')
											{
												int openParen = line.IndexOf('(', afterStatic);
												int closeParen = BracketMatching.GetClosingIndex(line, openParen);
												if (closeParen > -1 && closeParen < line.Length - 1 && StringBuilderCSharp.StartsWith(line.Substring(closeParen + 1).TrimStart(), "=>"))
													isStaticLambda = true;
											}
											else
											{
												string parameter = IdentifierHelper.GetIdentifierAt(line, afterStatic);
												if (parameter.Length > 0)
												{
													int parameterEnd = StringBuilderCSharp.IndexOf(line, parameter, afterStatic) + parameter.Length;
													if (parameterEnd < line.Length - 1 && Utility.StartsWithAt(line, parameterEnd, "=>", true, true))
														isStaticLambda = true;
												}
											}

											if (isStaticLambda)
											{
												ConversionError.AddError(ErrorDescription.StaticLambda);
												line = line.Remove(staticIndex, CSharpKeywords.Static.Length);
												if (line[staticIndex] == ' ')
													line = line.Remove(staticIndex, 1);
											}
										}
									}

									StatementBlocks.ConvertEmbeddedStatements(ref line, lines, ref lineIndex);

									// Normalize spacing around comparisons:
									if (line.IndexOf('=') > -1)
									{
										line = Utility.ReplaceOutsideStrings(line, "==true", " == true", true, true);
										line = Utility.ReplaceOutsideStrings(line, "  == true", " == true", true, true);
										line = Utility.ReplaceOutsideStrings(line, " ==true", " == true", true, true);
										line = Utility.ReplaceOutsideStrings(line, "!=true", " != true", true, true);
										line = Utility.ReplaceOutsideStrings(line, "  != true", " != true", true, true);
										line = Utility.ReplaceOutsideStrings(line, " !=true", " != true", true, true);
										line = Utility.ReplaceOutsideStrings(line, "==false", " == false", true, true);
										line = Utility.ReplaceOutsideStrings(line, "  == false", " == false", true, true);
										line = Utility.ReplaceOutsideStrings(line, " ==false", " == false", true, true);
										line = Utility.ReplaceOutsideStrings(line, "!=false", " != false", true, true);
										line = Utility.ReplaceOutsideStrings(line, "  != false", " != false", true, true);
										line = Utility.ReplaceOutsideStrings(line, " !=false", " != false", true, true);
										line = Utility.ReplaceOutsideStrings(line, "==null", " == null", true, true);
										line = Utility.ReplaceOutsideStrings(line, "  == null", " == null", true, true);
										line = Utility.ReplaceOutsideStrings(line, " ==null", " == null", true, true);
										line = Utility.ReplaceOutsideStrings(line, "!=null", " != null", true, true);
										line = Utility.ReplaceOutsideStrings(line, "  != null", " != null", true, true);
										line = Utility.ReplaceOutsideStrings(line, " !=null", " != null", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count==0", "Count == 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count ==0", "Count == 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count== 0", "Count == 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count!=0", "Count != 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count !=0", "Count != 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count!= 0", "Count != 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length==0", "Length == 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length ==0", "Length == 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length== 0", "Length == 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length!=0", "Length != 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length !=0", "Length != 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length!= 0", "Length != 0", true, true);
									}

									if (line.IndexOf('>') > -1)
									{
										line = Utility.ReplaceOutsideStrings(line, "Count>0", "Count > 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count >0", "Count > 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Count> 0", "Count > 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length>0", "Length > 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length >0", "Length > 0", true, true);
										line = Utility.ReplaceOutsideStrings(line, "Length> 0", "Length > 0", true, true);
									}

									// Turns a file-scoped namespace into a block: the ';' is
									// removed, every later non-empty line that is not "ignore" or
									// a directive is indented one level, a "{" is inserted after
									// this line, and a "}" is added at the end.
									if (Utility.StartsWithAt(line, 0, CSharpKeywords.Namespace, true, true) && line.EndsWith(';'))
									{
										// Convert a file-scoped namespace to a block-scoped namespace:
										line = line.TrimEnd(new char[] { ';', ' ' });
										for (int j = i2 + 1; j < lines.Count; j++)
										{
											if (!lines[j].StartsWith('#'))
											{
												ReadOnlySpan<char> trimmedLine = lines[j].AsSpan().TrimEnd();
												if (trimmedLine.Length > 0 && lines[j] != "ignore")
													lines[j] = IndentingCSharp.Indent + lines[j];
											}
										}
										lines.Add("}");
										lines.Insert(i2 + 1, "{");
									}
									else if (Utility.StartsWithAt(line, 0, "global using ", true, true) && line.EndsWith(';'))
									{
										string usingLine = line.TrimStart().Substring("global ".Length);
										if (ConversionSession.Current.CollectGlobalUsings)
										{
											string usingName = IdentifierHelper.GetIdentifierBefore(line.TrimEnd(new char[] { ';', ' ' }), -1);
											bool isStatic = Utility.IndexOfWord(line, CSharpKeywords.Static, 0, true) > -1;
											int equalsIndex = line.IndexOf('=');
											string alias;
											if (equalsIndex > -1)
												alias = IdentifierHelper.GetIdentifierBefore(line, equalsIndex - 1);
											else
												alias = "";
											GlobalUsings.Add(usingName, isStatic, alias);
											continue;
										}
										line = usingLine;
									}

									// Convert UTF-8 string literals:
									int u8Index = -1;
									while ((u8Index = Utility.IndexOfOutsideStrings(line, "u8", u8Index + 1, true)) > -1)
									{
										if (u8Index == 0)
											break;

										char before = Utility.PreviousNonSpaceChar(line, u8Index - 1);
										if (before == '"')
										{
											int quoteEnd = line.LastIndexOf(before, u8Index - 1);
											int quoteStart = Utility.StringLiteralStartIndex(line, quoteEnd);
											if (quoteStart > -1)
											{
												int literalEnd = u8Index + "u8".Length;
												string literal = line.Substring(quoteStart, 1 + quoteEnd - quoteStart);
												if (ProjectInfoCSharp.TargetIsPython)
													line = StringBuilderCSharp.ReplaceAt(line, quoteStart, literalEnd - quoteStart, literal + ".encode(\"utf8\")");
												else
													line = StringBuilderCSharp.ReplaceAt(line, quoteStart, literalEnd - quoteStart, "System.Text.Encoding.UTF8.GetBytes(" + literal + ")");

												if (quoteStart > 0 && Utility.PreviousNonSpaceChar(line, quoteStart - 1) == '=' && StringBuilderCSharp.StartsWith(line.TrimStart(), "var "))
												{
													int varIndex = StringBuilderCSharp.IndexOf(line, "var ");
													line = StringBuilderCSharp.ReplaceAt(line, varIndex, "var".Length, "System.ReadOnlySpan<byte>");
												}
											}
										}
									}

									ConvertEnumeratorTypes(ref line);

									// The global alias becomes a ConverterGlobalScope prefix,
									// except before the two root namespaces listed, where the
									// prefix is removed.
									line = Utility.ReplaceWord(line, "global ::", "global::", true, true);
									line = Utility.ReplaceWord(line, "global::", "ConverterGlobalScope.", true, true);
									line = Utility.ReplaceWord(line, "ConverterGlobalScope.System", "System", true, true);
									line = Utility.ReplaceWord(line, "ConverterGlobalScope.Microsoft", "Microsoft", true, true);

									// A checked user-defined operator loses "checked" with an
									// error, and every operator symbol gets a space after the
									// operator keyword.
									if (StringBuilderCSharp.IndexOf(line, CSharpKeywords.Operator) > -1)
									{
										if (Utility.IndexOfWord(line, CSharpKeywords.Operator + " checked", 0, true) > -1)
										{
											ConversionError.AddError(ErrorDescription.CheckedOperator);
											line = Utility.ReplaceWord(line, CSharpKeywords.Operator + " checked", CSharpKeywords.Operator, false, true);
										}

										foreach (string op in OperatorSymbols)
											line = Utility.ReplaceOutsideStrings(line, CSharpKeywords.Operator + op, CSharpKeywords.Operator + " " + op, false, true);
									}

									// The file modifier on type declarations is removed and an
									// error is recorded.
									if (Utility.IndexOfWord(line, "file class ", 0, true) > -1 || Utility.IndexOfWord(line, "file struct ", 0, true) > -1 || Utility.IndexOfWord(line, "file enum ", 0, true) > -1 || Utility.IndexOfWord(line, "file interface ", 0, true) > -1 || Utility.IndexOfWord(line, "file delegate ", 0, true) > -1)
									{
										line = Utility.ReplaceWord(line, "file class ", "class ", false, true);
										line = Utility.ReplaceWord(line, "file struct ", "struct ", false, true);
										line = Utility.ReplaceWord(line, "file enum ", "enum ", false, true);
										line = Utility.ReplaceWord(line, "file interface ", "interface ", false, true);
										line = Utility.ReplaceWord(line, "file delegate ", "delegate ", false, true);
										ConversionError.AddError(ErrorDescription.FileModifierOnType);
									}

									line = Utility.ReplaceWord(line, "Nullable<", "System.Nullable<", true, true);

									ConvertNullableTypes(ref line);

									// When removeLine is set the statement was rewritten into
									// lines inserted after this one, so this line is not written.
									ConvertNullConditional(ref line, lines, ref lineIndex, out bool removeLine);
									if (removeLine)
										continue;

									// Remove the null-forgiving operator:
									int bangIndex = -1;
									// Removes the null-forgiving operator: a '!' followed by . ; ,
									// ) ] or } is dropped, so x!.Length becomes x.Length, while !=
									// is untouched.
									while ((bangIndex = Utility.IndexOfOutsideStrings(line, '!', bangIndex + 1)) > -1)
									{
										if (bangIndex + 1 < line.Length)
										{
											char next = line[bangIndex + 1];
											if (next == '.' || next == ';' || next == ',' || next == ')' || next == ']' || next == '}')
											{
												line = line.Remove(bangIndex, 1);
												ConversionError.AddError(ErrorDescription.NullForgivingOperator);
											}
										}
									}

									// Expand the null-coalescing assignment:
									int coalesceIndex = Utility.IndexOfOutsideStrings(line, "??=", 0, true);
									if (coalesceIndex > -1)
									{
										string target = ConvertToDestinationLanguage.GetLeftOperand(line, coalesceIndex, SmartBoundaryOptions.Equality).Trim();
										if (target.Length > 0 && IdentifierHelper.IsIdentifier(target))
										{
											int operatorEnd = coalesceIndex + "??=".Length;
											int targetIndex = StringBuilderCSharp.LastIndexOf(line, target, coalesceIndex - 1);
											line = StringBuilderCSharp.ReplaceAt(line, targetIndex, operatorEnd - targetIndex, target + " = " + target + " ??");
										}
									}

									if (StringBuilderCSharp.EndsWith(line, " ;") && line.Trim() != ";")
										line = line.Substring(0, line.Length - 2) + ";";

									// Runs after ConvertNullableTypes and the System.Nullable
									// qualification above, so every nullable constructor call
									// appears as new System.Nullable<...>.
									ConvertNullableConstructors(ref line);

									// Records whether the file declares any namespace or type;
									// without one it is treated as top-level statements after the
									// loop.
									if (!isSnippet)
									{
										bool startsBlock = line.EndsWith('{') || BlockFinder.NextLineStartsBlock(line, lines, i2);
										if (StatementInfo.IsTypeDeclaration(line, startsBlock))
											hasTypeDeclarations = true;
										else if (startsBlock)
										{
											if (StringBuilderCSharp.StartsWith(line, CSharpKeywords.Namespace + " "))
												hasTypeDeclarations = true;
											else if (StatementInfo.IsClassDeclaration(line))
												hasTypeDeclarations = true;
											else if (StatementInfo.IsStructDeclaration(line))
												hasTypeDeclarations = true;
											else if (StatementInfo.IsInterfaceDeclaration(line))
												hasTypeDeclarations = true;
											else if (StatementInfo.IsEnumDeclaration(line))
												hasTypeDeclarations = true;
										}
										else if (StatementInfo.IsDelegateDeclaration(line))
											hasTypeDeclarations = true;
										else if (Utility.StartsWithAt(line, 0, CSharpKeywords.Namespace, true, true) && line.EndsWith(';'))
											hasTypeDeclarations = true;
									}
								}
							}
						}
					}
				}

				// Write the line:
				ConversionError.FlushErrors(textResult);

				// Lines are separated by "\r\n", with no break before the first line.
				if (textResult.Length == 0)
					textResult.Append(line);
				else
					textResult.Append("\r\n" + line);

				if (comment.Length > 0)
				{
					textResult.Append(" " + CommentsConverter.CommentMarker + comment);
					comment = "";
				}
			}
			catch
			{
				ConversionError.AppendError(textResult, ErrorDescription.LineCouldNotBeConverted);
				textResult.Append("\r\n" + LineState.OriginalLine);
			}
		}

		// Counted over the final list, which includes inserted lines and "ignore" lines.
		codeLineCount = lines.Count - (blankLineCount + commentCount);

		// A non-snippet file with no type declarations, other than AssemblyInfo.cs, is returned as
		// the original source commented line by line, after a top-level statements error. If
		// building that text throws, the normal result is returned.
		if (!isSnippet && !hasTypeDeclarations && !StringBuilderCSharp.PathEndsWith(filePath, "AssemblyInfo.cs"))
		{
			try
			{
				StringBuilder topLevelStatements = new StringBuilder();

				ConversionError.AppendError(topLevelStatements, ErrorDescription.TopLevelStatements);
				topLevelStatements.Append("\r\n");

				List<string> originalLines = Utility.SplitLines(code);
				for (int i = 0; i < originalLines.Count; i++)
					topLevelStatements.Append("\r\n" + CommentsConverter.CommentMarker + originalLines[i]);

				return topLevelStatements.ToString();
			}
			catch (Exception) { }
		}

		// Clears the shared source line so it does not carry over into the next conversion.
		LineState.SourceLine = "";

		if (traceEnabled)
			ConversionTrace.LogElapsed(filePath, Environment.TickCount - startTime, "CP");

		return textResult.ToString();
	}

	/// <summary>
	/// Puts a this(...) or base(...) initializer into the constructor body as its first statement.
	/// An empty "{}" body is first split into two lines. A brace separated from the declaration by
	/// an #if block is moved and copied so each branch ends with one. A brace line that also holds
	/// code is split.
	/// </summary>
	private static void MoveConstructorInitializerIntoBody(string line, string initializer, List<string> lines, int lineIndex)
	{
		// A block-bodied lambda in the initializer records an error, but the initializer is still
		// moved.
		if (Utility.IndexOfOutsideStrings(initializer, "=> {", 0, true) > -1 || Utility.IndexOfOutsideStrings(initializer, "=>{", 0, true) > -1)
		{
			ConversionError.AddError(ErrorDescription.BlockLambda);
		}

		int braceLine;
		BlockFinder.FindLine(lines, "{", lineIndex + 1, false, true, out braceLine, "", false);

		// "{}" is split into "{" and a "}" line with the same indentation, so there is a place
		// after the brace for the initializer.
		if (braceLine > -1 && StringBuilderCSharp.RemoveSpaces(lines[braceLine]) == "{}")
		{
			lines[braceLine] = lines[braceLine].TrimEnd(new char[] { '}', ' ' });
			if (braceLine + 1 > lines.Count - 1)
				lines.Add(Utility.LeadingWhitespace(lines[braceLine]) + "}");
			else
				lines.Insert(braceLine + 1, Utility.LeadingWhitespace(lines[braceLine]) + "}");
		}

		// Move the opening brace after the closing of any #if-#endif block:
		if (braceLine > lineIndex + 1 && ConvertToDestinationLanguage.FindDirective(lines, "#endif", lineIndex + 1, braceLine - lineIndex, true, false, out int endifIndex))
		{
			string braceText = lines[braceLine];

			lines[braceLine] = "ignore";
			lines.Insert(endifIndex, braceText);

			int numOfEndIfInBlock = 0;

			bool wasElseAdded = false;

			for (int i = endifIndex - 1; i >= 0; i--)
			{
				string directive = StringBuilderCSharp.RemoveSpaces(lines[i]);

				if (StringBuilderCSharp.StartsWith(directive, "#endif"))
					numOfEndIfInBlock++;
				else if (StringBuilderCSharp.StartsWith(directive, "#elif") && numOfEndIfInBlock == 0)
				{
					lines.Insert(i, braceText);
					endifIndex++;
				}
				else if (StringBuilderCSharp.StartsWith(directive, "#else") && numOfEndIfInBlock == 0)
				{
					wasElseAdded = true;
					lines.Insert(i, braceText);
					endifIndex++;
				}
				else if (StringBuilderCSharp.StartsWith(directive, "#if"))
				{
					if (numOfEndIfInBlock == 0)
					{
						if (wasElseAdded)
							break;

						lines.Insert(endifIndex, "#else");
						lines.Insert(endifIndex, braceText);
						wasElseAdded = true;
						break;
					}

					numOfEndIfInBlock--;
				}
			}

			BlockFinder.FindLine(lines, "{", lineIndex + 1, true, false, out braceLine, "", false);
		}

		// The brace line is checked without its trailing comment.
		string braceLineText = lines[braceLine].TrimEnd();

		CommentsConverter.ExtractComment(ref braceLineText, out string _);

		// A brace alone on its line gets the initializer after it, indented one level past the
		// declaration.
		if (braceLineText.Trim() == "{")
		{
			lines.Insert(braceLine + 1, Utility.LeadingWhitespace(line) + IndentingCSharp.Indent + initializer + ";");
			return;
		}

		braceLineText = Utility.ReplaceOutsideStrings(braceLineText, "\t", IndentingCSharp.Indent, true, true);

		// A brace line with code after it is split: { x = 1; becomes "{", then the initializer
		// followed by ';', then x = 1;, all based on the brace line's indentation.
		string indent = Utility.LeadingWhitespace(braceLineText);

		lines[braceLine] = indent + "{";

		lines.Insert(braceLine + 1, indent + IndentingCSharp.Indent + initializer + ";");
		lines.Insert(braceLine + 2, indent + braceLineText.Trim().Substring(1).Trim());
	}

	/// <summary>
	/// Returns true when every line after lineIndex is "ignore", including when there are none.
	/// </summary>
	private static bool AreRemainingLinesIgnored(List<string> lines, int lineIndex)
	{
		for (int i = lineIndex + 1; i < lines.Count; i++)
		{
			if (lines[i] != "ignore")
				return false;
		}

		return true;
	}

	/// <summary>
	/// Rewrites index initializers inside collection initializers as key-value pairs. new
	/// Dictionary&lt;string, int&gt; { ["a"] = 1, ["b"] = 2 } becomes new Dictionary&lt;string,
	/// int&gt; {{ "a", 1 }, { "b", 2 }}. Only the text between the braces is replaced, and only
	/// when some item changed.
	/// </summary>
	private static void ConvertIndexInitializers(ref string line)
	{
		// Convert index initializers ([key] = value) of collection initializers to { key, value }:
		if (line.IndexOf('<') == -1 || line.IndexOf('[') == -1 || line.IndexOf('{') == -1)
			return;

		foreach (string typeName in CollectionTypes.Names)
		{
			int matchIndex = -1;
			while ((matchIndex = Utility.IndexOfWord(line, CSharpKeywords.New + " " + typeName, matchIndex + 1, true)) > -1)
			{
				if (AppCore.IsCancelled) return;

				int afterType = matchIndex + CSharpKeywords.New.Length + 1 + typeName.Length;
				// Only a listed collection type followed by type arguments is considered; an
				// unmatched angle bracket, parenthesis or brace ends the whole method.
				if (afterType < line.Length && Utility.NextNonSpaceChar(line, afterType) == '<')
				{
					int openAngle = line.IndexOf('<', matchIndex);
					int closeAngle = BracketMatching.GetClosingAngleIndex(line, openAngle);
					if (closeAngle == -1)
						return;
					if (closeAngle + 1 == line.Length)
						return;
					int braceStart = -1;
					if (Utility.NextNonSpaceChar(line, closeAngle + 1) == '(')
					{
						int openParen = line.IndexOf('(', closeAngle + 1);
						int closeParen = BracketMatching.GetClosingIndex(line, openParen);
						if (closeParen == -1)
							return;
						// A constructor call that is not followed by '{' has no initializer, so
						// the next match is tried.
						if (closeParen + 1 >= line.Length || Utility.NextNonSpaceChar(line, closeParen + 1) != '{')
							continue;
						braceStart = line.IndexOf('{', closeParen + 1);
					}
					else
					{
						if (Utility.NextNonSpaceChar(line, closeAngle + 1) != '{')
							continue;
						braceStart = line.IndexOf('{', closeAngle + 1);
					}

					int braceEnd = BracketMatching.GetClosingIndex(line, braceStart);
					if (braceEnd == -1)
						return;

					string inner = BracketMatching.GetInnerText(line, braceStart, braceEnd);
					if (inner.Length > 0)
					{
						// Items are split on commas outside brackets, so commas inside keys or
						// values stay in place.
						List<string> items = Utility.SplitOutsideBrackets(inner, ',', false);
						string rebuilt = "";
						bool changed = false;
						for (int i = 0; i < items.Count; i++)
						{
							if (i > 0)
							{
								rebuilt += ", ";
							}

							string item = items[i].Trim();
							if (item.StartsWith('['))
							{
								int keyEnd = BracketMatching.GetClosingIndex(item, 0);
								if (keyEnd > -1)
								{
									// An item in brackets that is not followed by '=' is kept as
									// it is.
									if (Utility.NextNonSpaceChar(item, keyEnd + 1) == '=')
									{
										int equalsIndex = item.IndexOf('=', keyEnd + 1);
										changed = true;
										string key = BracketMatching.GetInnerText(item, 0, keyEnd);
										string value = item.Substring(equalsIndex + 1).TrimStart();
										rebuilt = rebuilt + "{ " + key + ", " + value + " }";
									}
									else
									{
										rebuilt += item;
									}
								}
								else
								{
									rebuilt += item;
								}
							}
							else
							{
								rebuilt += item;
							}
						}

						if (changed)
							line = StringBuilderCSharp.ReplaceAt(line, braceStart + 1, braceEnd - braceStart - 1, rebuilt);
					}
				}
			}
		}
	}

	/// <summary>
	/// Expands an expression-bodied member into a block. int F() =&gt; 1; becomes int F(), then
	/// "{", then return 1;, then "}". A property int P =&gt; 2; becomes a get accessor inside a
	/// block, and accessors get their own blocks. A lambda with an explicit return type loses that
	/// type with an error instead. Constructor initializer arguments and static or async lambdas
	/// are left alone.
	/// </summary>
	private static void ConvertExpressionBodiedMember(ref string line, List<string> lines, int lineIndex)
	{
		int doubleArrowIndex = Utility.IndexOfWord(line, "=>", 0, true);
		// The arrow must be at index 2 or later for a declaration to come before it.
		if (doubleArrowIndex - 1 > 0)
		{
			int firstBrace = line.IndexOf('(');
			if (firstBrace > -1)
			{
				int closingBrace = BracketMatching.GetClosingIndex(line, firstBrace);
				// In a constructor with a this or base initializer, an arrow inside the
				// initializer's arguments belongs to a lambda argument, so the line is left alone.
				if (closingBrace > -1 && (Utility.StartsWithAt(line, closingBrace + 1, ": this", true, true) || Utility.StartsWithAt(line, closingBrace + 1, ":this", true, true) || Utility.StartsWithAt(line, closingBrace + 1, ": base", true, true) || Utility.StartsWithAt(line, closingBrace + 1, ":base", true, true)))
				{
					// This is a constructor declaration, not a lambda.
					int secondOpeningBrace = line.IndexOf('(', closingBrace + 1);
					int secondClosingBrace = BracketMatching.GetClosingIndex(line, secondOpeningBrace);
					if (secondClosingBrace > -1 && doubleArrowIndex < secondClosingBrace)
						return;
				}
			}

			int lastClosingBrace = line.LastIndexOf(')', doubleArrowIndex - 1);
			// The parameter list ends just before the arrow, or a where clause follows it.
			if (Utility.PreviousNonSpaceChar(line, doubleArrowIndex - 1) == ')' || (lastClosingBrace > -1 && Utility.StartsWithAt(line, lastClosingBrace + 1, "where", true, true)))
			{
				int openingBrace = BracketMatching.GetOpeningIndex(line, lastClosingBrace);

				if (openingBrace > 0)
				{
					if (Utility.EndsWithAt(line, openingBrace - 1, CSharpKeywords.Static, true, true))
						return;

					char c = Utility.PreviousNonSpaceChar(line, openingBrace - 1);
					// A declaration needs an identifier or '>' before the parameter list, or an
					// operator keyword in the line. The return statement and async lambdas are
					// excluded.
					if ((IdentifierHelper.IsIdentifierChar(c) || c == '>' || Utility.IndexOfWord(line, CSharpKeywords.Operator, 0, true) > -1) && line.Substring(0, openingBrace).Trim() != CSharpKeywords.Return && !Utility.EndsWithAt(line, openingBrace - 1, "async", true, true))
					{
						// This is an expression-bodied method or operator.
						string body = line.Substring(doubleArrowIndex + "=>".Length);

						string declaration = line.Substring(0, doubleArrowIndex).TrimEnd();

						string indent = Utility.LeadingWhitespace(line);

						bool isOperator = Utility.IndexOfWord(declaration, CSharpKeywords.Operator, 0, true) > -1;

						bool hasReturnValue = !isOperator && StatementInfo.HasReturnValue(declaration);

						if (!StatementInfo.IsMethodDeclaration(line))
						{
							string returnExpression = ConvertToDestinationLanguage.GetLeftOperand(line, openingBrace, SmartBoundaryOptions.None);
							if (returnExpression.Length > 0)
							{
								int idx = StringBuilderCSharp.LastIndexOf(line, returnExpression, openingBrace - 1);

								char previousChar = Utility.PreviousNonSpaceChar(line, idx - 1);

								// When the line is not a method declaration and the text before
								// the parameter list is not preceded by an identifier character,
								// '>' or '~', that text is the explicit return type of a lambda.
								// It is removed with an error.
								if (!IdentifierHelper.IsIdentifierChar(previousChar) && previousChar != '>' && previousChar != '~')
								{
									// Remove the explicit return type of the lambda:
									line = line.Remove(idx, returnExpression.Length);
									ConversionError.AddError(ErrorDescription.LambdaReturnType);
									return;
								}
							}
						}

						line = declaration;

						// The body may continue on later lines; GetEndOfLogicIndex gives the index
						// of its last line.
						int endOfLogicIndex = GetEndOfLogicIndex(body, lines, lineIndex);

						// The closing brace is inserted first, because it lies furthest down; the
						// later inserts at lineIndex + 1 do not move it out of place.
						lines.Insert(endOfLogicIndex + 1, indent + "}"); // Insert the end curly brace.

						// Non-void methods and operators return the body. A body starting with
						// throw is kept as a statement, and void bodies are kept unchanged.
						if (hasReturnValue | isOperator)
						{
							if (StringBuilderCSharp.StartsWith(body.TrimStart(), "throw "))
								lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + body.TrimStart());
							else
								lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + CSharpKeywords.Return + " " + body.TrimStart());
						}
						else
							lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + body.TrimStart());

						// Inserted last at the same index, so the brace ends up above the body
						// line.
						lines.Insert(lineIndex + 1, indent + "{");
						return;
					}
				}
			}
			else
			{
				string s = line.Substring(0, doubleArrowIndex).TrimEnd();

				// A left part without '=' is a property, an accessor or a method declaration, not
				// an assignment of a lambda.
				if (s.IndexOf('=') == -1)
				{
					// Expression-bodied property or accessor:
					if (s.TrimStart() == "init")
						s = Utility.LeadingWhitespace(s) + CSharpKeywords.Set;

					if (StatementInfo.IsMethodDeclaration(line) || s.TrimStart() == "get" || s.TrimStart() == "readonly get" || s.TrimStart() == "set" || s.TrimStart() == "add" || s.TrimStart() == "remove" || IsTypeAndName(s))
					{
						string body = line.Substring(doubleArrowIndex + "=>".Length);
						string indent = Utility.LeadingWhitespace(line);
						// Each group of inserts at lineIndex + 1 runs in reverse order, so the
						// last insert ends up first in the list.
						if (Utility.EndsWithAt(s, s.Length - 1, "get", false, true) || Utility.EndsWithAt(s, s.Length - 1, "readonly get", false, true))
						{
							line = s;
							lines.Insert(lineIndex + 1, indent + "}");
							if (StringBuilderCSharp.StartsWith(body.TrimStart(), "throw "))
								lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + body.TrimStart());
							else
								lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + CSharpKeywords.Return + " " + body.TrimStart());

							lines.Insert(lineIndex + 1, indent + "{");
						}
						else if (Utility.EndsWithAt(s, s.Length - 1, "set", false, true))
						{
							line = s;
							lines.Insert(lineIndex + 1, indent + "}");
							lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + body.TrimStart());
							lines.Insert(lineIndex + 1, indent + "{");
						}
						else if (Utility.EndsWithAt(s, s.Length - 1, "add", false, true) || Utility.EndsWithAt(s, s.Length - 1, "remove", false, true))
						{
							line = s;
							lines.Insert(lineIndex + 1, indent + "}");
							lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + body.TrimStart());
							lines.Insert(lineIndex + 1, indent + "{");
						}
						else
						{
							// Read-only property: wrap the expression in a get accessor.
							line = s;
							lines.Insert(lineIndex + 1, indent + "}");
							lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + "}");
							if (StringBuilderCSharp.StartsWith(body.TrimStart(), "throw "))
								lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + IndentingCSharp.Indent + body.TrimStart());
							else
								lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + IndentingCSharp.Indent + CSharpKeywords.Return + " " + body.TrimStart());
							lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + "{");
							lines.Insert(lineIndex + 1, indent + IndentingCSharp.Indent + CSharpKeywords.Get);
							lines.Insert(lineIndex + 1, indent + "{");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true when the trimmed text has a space and the rest after its first operand is read
	/// back as one whole operand by GetRightOperand, as in a type followed by a name.
	/// </summary>
	private static bool IsTypeAndName(string text)
	{
		text = text.Trim();
		if (text.IndexOf(' ') > -1)
		{
			string first = ConvertToDestinationLanguage.GetRightOperand(text, -1, SmartBoundaryOptions.None);
			if (first.Length > 0)
			{
				string rest = text.Substring(first.Length);
				if (rest == ConvertToDestinationLanguage.GetRightOperand(rest, -1, SmartBoundaryOptions.None))
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns the index of the last line of an expression body that starts on lineIndex. That is
	/// lineIndex itself unless the body ends with "=&gt;". Then later non-comment lines are
	/// gathered until the first parenthesis and first brace close and the text ends with ';'. For
	/// C++, a switch header body ends at the first later line starting with '}'.
	/// </summary>
	private static int GetEndOfLogicIndex(string logic, List<string> lines, int lineIndex)
	{
		int endIndex = lineIndex;
		if (ProjectInfoCSharp.TargetIsCpp && logic.EndsWith(')'))
		{
			int openParen = BracketMatching.GetOpeningIndex(logic, logic.Length - 1);
			if (openParen > -1 && logic.Substring(0, openParen).Trim() == "switch")
			{
				for (int i = lineIndex + 1; i < lines.Count; i++)
				{
					if (Utility.StartsWithAt(lines[i], 0, '}', true))
					{
						return i;
					}
				}
			}
		}

		if (StringBuilderCSharp.EndsWith(logic, "=>"))
		{
			endIndex++;
			string text = logic + lines[endIndex];
			int openParen = text.IndexOf('(');
			if (openParen > -1)
			{
				while (BracketMatching.GetClosingIndex(text, openParen) == -1)
				{
					endIndex++;

					if (endIndex >= lines.Count)
						break;

					if (!Utility.StartsWithAt(lines[endIndex], 0, CommentsConverter.SourceCommentMarker, true, true))
						text += lines[endIndex];
				}
			}

			int openBrace = text.IndexOf('{');
			if (openBrace > -1)
			{
				while (BracketMatching.GetClosingIndex(text, openBrace) == -1)
				{
					endIndex++;

					if (endIndex >= lines.Count)
						break;

					if (!Utility.StartsWithAt(lines[endIndex], 0, CommentsConverter.SourceCommentMarker, true, true))
						text += lines[endIndex];
				}
			}

			while (!Utility.EndsWithAt(text, text.Length - 1, ';', true))
			{
				endIndex++;

				if (endIndex >= lines.Count)
					break;

				if (!Utility.StartsWithAt(lines[endIndex], 0, CommentsConverter.SourceCommentMarker, true, true))
					text += lines[endIndex];
			}
		}

		return endIndex;
	}

	/// <summary>
	/// Prefixes reserved words of the target with '@'. For targets other than VB every occurrence
	/// outside strings is escaped in one call. For VB, each match is checked against the exceptions
	/// below: accessor get and set, query keywords used as keywords, attribute Optional, and a few
	/// fixed type and method names.
	/// </summary>
	private static void EscapeReservedWords(ref string line)
	{
		foreach (string word in EscapedReservedWords)
		{
			if (ProjectInfoCSharp.TargetIsJava)
			{
				// Java keeps partial, and Python keeps the listed words unescaped.
				if (word == "partial")
					continue;
			}
			else if (ProjectInfoCSharp.TargetIsPython && (word == "async" || word == "await" || word == "not" || word == "with" || word == "yield" || word == "global"))
				continue;

			if (ProjectInfoCSharp.TargetIsVB)
			{
				int idx = -1;
				while ((idx = Utility.IndexOfOutsideStrings(line, word, idx + 1, false)) > -1)
				{
					if (AppCore.IsCancelled) return;

					// found is the text as it appears in the line; the checks below compare
					// against it.
					string found = line.Substring(idx, word.Length);
					if (found == "Boolean" || found == "Single" || found == "Module")
						continue;

					if (found == "get" || found == "set")
					{
						// Property accessors are not escaped:
						if (line.Trim() == word || StringBuilderCSharp.RemoveSpaces(line) == word + ";" || (Utility.StartsWithAt(line, 0, '[', true) && StringBuilderCSharp.EndsWith(StringBuilderCSharp.RemoveSpaces(line), "]" + word)) || (Utility.StartsWithAt(line, 0, '[', true) && StringBuilderCSharp.EndsWith(StringBuilderCSharp.RemoveSpaces(line), "]" + word + ";")))
							continue;

						int afterWord = idx + word.Length;
						if (afterWord < line.Length && Utility.StartsWithAt(line, afterWord, "=>", true, true))
							continue;

						if (idx > 0 && (afterWord >= line.Length || Utility.NextNonSpaceChar(line, afterWord) != '('))
						{
							string previous = IdentifierHelper.GetIdentifierBefore(line, idx - 1);
							if (previous.Length > 0)
							{
								bool isAccessor = false;
								foreach (string modifier in RefModifiers)
								{
									if (previous == modifier)
									{
										isAccessor = true;
										break;
									}
								}

								if (isAccessor)
									continue;
							}
						}
					}

					// Query keywords are escaped only where they act as identifiers: followed by
					// ++, --, or one of the listed operator or punctuation characters. A keyword
					// at the end of the line is left as it is.
					if (found == "from" || found == "select" || found == "on" || found == "let")
					{
						// Query keywords are only escaped when used as identifiers:
						if (idx + word.Length >= line.Length)
							continue;

						char next = Utility.NextNonSpaceChar(line, idx + word.Length);
						if (next == '+')
						{
							if (Utility.StartsWithAt(line, idx + word.Length, "++", true, true))
								continue;
						}
						else if (next == '-')
						{
							if (Utility.StartsWithAt(line, idx + word.Length, "--", true, true))
								continue;
						}
						else if ("!%&)*,./:;<=>?[]^{|}~".IndexOf(next) == -1)
							continue;
					}

					if (found == "global" || found == "partial")
						continue;

					if (found == "Optional" && idx > 0 && (Utility.PreviousNonSpaceChar(line, idx - 1) == '[' || Utility.EndsWithAt(line, idx - 1, "System.Runtime.InteropServices.", false, true)))
						continue;

					if (found == "GetType")
						continue;

					line = StringBuilderCSharp.ReplaceAt(line, idx, word.Length, "@" + found);
					// Moves the search start past the inserted '@', so the same word is not found
					// and escaped again.
					idx++;
				}
			}
			else
				line = Utility.ReplaceOutsideStrings(line, word, "@" + word, true, true);
		}

		// For VB, case-insensitive words are escaped only when spelled differently from the stored
		// form. new after this. or base. and the listed type names are left as they are.
		if (ProjectInfoCSharp.TargetIsVB)
		{
			foreach (string word in CaseInsensitiveReservedWords)
			{
				int idx = -1;
				while ((idx = Utility.IndexOfOutsideStrings(line, word, idx + 1, false)) > -1)
				{
					if (AppCore.IsCancelled) return;

					string found = line.Substring(idx, word.Length);
					if (found == word)
						continue;

					if (word == "new" && idx > 0 && (Utility.EndsWithAt(line, idx - 1, "this.", false, true) || Utility.EndsWithAt(line, idx - 1, "base.", false, true)))
						continue;

					if (found == "String" || found == "Double" || found == "Char" || found == "Byte" || found == "SByte" || found == "Object" || found == "Decimal" || found == "Delegate" || found == "Enum")
						continue;

					line = StringBuilderCSharp.ReplaceAt(line, idx, word.Length, "@" + found);
					idx++;
				}
			}
		}
	}

	/// <summary>
	/// Rewrites the null-conditional operator ?., ?[ or ?(. A statement that starts with the chain
	/// becomes if (a != null) followed by the indented statement, with braces when needed. A lambda
	/// expression body becomes a block holding the statement. Otherwise the chain becomes a
	/// conditional expression. For VB only the statement form is produced. The inserted " ? " is
	/// followed by a space, so the scan does not match it again.
	/// </summary>
	private static void ConvertNullConditional(ref string line, List<string> lines, ref int lineIndex, out bool removeLine)
	{
		// Handle instances of the null-conditional operator:
		removeLine = false;

		int questionIndex = -1;
		while ((questionIndex = Utility.IndexOfOutsideStrings(line, '?', questionIndex + 1)) > -1)
		{
			if (AppCore.IsCancelled) return;

			if (questionIndex + 1 > line.Length - 1)
				break;

			// x ? (byte)53 : y is a conditional with a cast, not a null-conditional call, so it is
			// skipped.
			if (line[questionIndex + 1] == '(')
			{
				// For the case of: x ? (byte)53 : y
				int closingBracket = BracketMatching.GetClosingIndex(line, questionIndex + 1);
				if (closingBracket > -1 && closingBracket + 1 < line.Length && Utility.NextNonSpaceChar(line, closingBracket + 1) == ':')
					continue; // Probably a cast.
			}

			if (line[questionIndex + 1] == '.' || line[questionIndex + 1] == '[' || line[questionIndex + 1] == '(')
			{
				int chainEnd = IteratePastChainedExpression(line, questionIndex);

				if (chainEnd > -1)
				{
					char chainedOptnChar = line[questionIndex + 1];
					string operandOne = ConvertToDestinationLanguage.GetLeftOperand(line, questionIndex, SmartBoundaryOptions.None);
					if (operandOne.Length == 0)
						break;

					string operandTwo = ConvertToDestinationLanguage.GetRightOperand(line, questionIndex + 1, SmartBoundaryOptions.UnaryOps);
					if (operandTwo.Length == 0)
						break;

					int operandOneIdx = StringBuilderCSharp.LastIndexOf(line, operandOne, questionIndex);

					// The '?' is removed before the expression is cut out, so the expression reads
					// as plain member access; the chain end moves back by one.
					line = line.Remove(questionIndex, 1);

					chainEnd--; // The '?' was removed.
					int count = 1 + chainEnd - operandOneIdx;

					string expression = line.Substring(operandOneIdx, count);
					int rightIndex = operandOneIdx + count;
					string restOfLine;
					if (rightIndex < line.Length)
						restOfLine = line.Substring(rightIndex);
					else
						restOfLine = "";

					string previousText = line.Substring(0, operandOneIdx).Trim();

					// An expression lambda body is rewritten as a block whose statement keeps the
					// '?'. It is inserted as a new line, to be handled again as a statement, and
					// this line is removed.
					if (StringBuilderCSharp.EndsWith(previousText, "=>"))
					{
						// This is an expression lambda:
						string lambdaOperator = ConvertToDestinationLanguage.GetRightOperand(line, operandOneIdx - 1, SmartBoundaryOptions.None);
						if (lambdaOperator.Length > 0)
						{
							int operatorIndex = StringBuilderCSharp.IndexOf(line, lambdaOperator, operandOneIdx);

							string lambdaRightString = line.Substring(operatorIndex + lambdaOperator.Length);

							string statement = string.Concat(new string[] { Utility.LeadingWhitespace(line), previousText, "{ ", operandOne, "?", chainedOptnChar.ToString(), operandTwo, "; }", lambdaRightString });

							CsToVbReservedWords.EscapeReservedWords(ref statement);

							lineIndex++;

							lines.Insert(lineIndex, statement);

							removeLine = true;

							return;
						}
					}

					if (!ProjectInfoCSharp.TargetIsVB || previousText.Length <= 0)
					{
						// a?.B(); becomes if (a != null) then a.B(); one level deeper. The lines
						// are inserted after this one, and this line is removed.
						if (previousText.Length == 0)
						{
							// Convert the statement to an if statement that checks for null:
							string indent = Utility.LeadingWhitespace(line);
							bool braceInserted = false;
							if (StatementBlocks.NeedsBraces(lines, lineIndex))
							{
								lineIndex++;
								lines.Insert(lineIndex, Utility.AdjustIndent(indent, Options.Formatting.BlockIndentLevel) + "{");
								braceInserted = true;
							}

							if (ProjectInfoCSharp.TargetIsVB)
							{
								expression = Utility.ReplaceWord(expression, " Is Nothing, Nothing, ", " == null, null, ", true, true);
								operandOne = Utility.ReplaceWord(operandOne, " Is Nothing, Nothing, ", " == null, null, ", true, true);
								CsToVbReservedWords.EscapeReservedWords(ref expression);
								CsToVbReservedWords.EscapeReservedWords(ref operandOne);
							}

							lineIndex++;
							lines.Insert(lineIndex, indent + "if (" + operandOne + " != null)");
							lineIndex++;
							lines.Insert(lineIndex, indent + IndentingCSharp.Indent + expression + restOfLine);

							if (braceInserted)
							{
								lineIndex++;
								lines.Insert(lineIndex, Utility.AdjustIndent(indent, Options.Formatting.BlockIndentLevel) + "}");
							}

							removeLine = true;
						}
						else
						{
							// Change to a conditional expression:
							char charBefore = Utility.PreviousNonSpaceChar(line, operandOneIdx - 1);
							char charAfter = Utility.NextNonSpaceChar(line, operandOneIdx + count);
							// Directly after an assignment '=' (not == or !=) and before ';' or
							// ',', no outer parentheses are needed. x = a?.B; becomes x = a == N ?
							// N : a.B; where N is CsToVbReservedWords.NullKeyword.
							if (charBefore == '=' && !Utility.EndsWithAt(line, operandOneIdx - 1, "==", true, true) && !Utility.EndsWithAt(line, operandOneIdx - 1, "!=", true, true))
							{
								if (charAfter == ';' || charAfter == ',')
								{
									if (expression.IndexOf('?') > -1)
										line = StringBuilderCSharp.ReplaceAt(line, operandOneIdx, count, operandOne + " == " + CsToVbReservedWords.NullKeyword + " ? " + CsToVbReservedWords.NullKeyword + " : (" + expression + ")");
									else
										line = StringBuilderCSharp.ReplaceAt(line, operandOneIdx, count, operandOne + " == " + CsToVbReservedWords.NullKeyword + " ? " + CsToVbReservedWords.NullKeyword + " : " + expression);

									continue;
								}
							}

							// Elsewhere the conditional is wrapped in parentheses so it stays one
							// operand. If the expression still holds a '?', it gets its own
							// parentheses too.
							if (expression.IndexOf('?') > -1)
								line = StringBuilderCSharp.ReplaceAt(line, operandOneIdx, count, "(" + operandOne + " == " + CsToVbReservedWords.NullKeyword + " ? " + CsToVbReservedWords.NullKeyword + " : (" + expression + "))");
							else
								line = StringBuilderCSharp.ReplaceAt(line, operandOneIdx, count, "(" + operandOne + " == " + CsToVbReservedWords.NullKeyword + " ? " + CsToVbReservedWords.NullKeyword + " : " + expression + ")");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns the index of the last character of the member access chain after the '?'. It walks
	/// member names, generic arguments, calls, indexers and further null-conditional steps, but not
	/// "??". In a?.B&lt;int&gt;(x)[0]; with the '?' at 1, it passes B at 3, &lt;int&gt; to 8, (x)
	/// to 11 and [0] to 14, and returns 14.
	/// </summary>
	private static int IteratePastChainedExpression(string line, int questionIndex)
	{
		int lastSafeIndex = questionIndex;
		int currentIndex = questionIndex;
		char chainedOptnChar = Utility.NextNonSpaceChar(line, questionIndex + 1);
		while (true)
		{
			// On cancellation the last index reached is returned.
			if (AppCore.IsCancelled) return lastSafeIndex;

			if (chainedOptnChar == '.')
			{
				int periodIndex = line.IndexOf(chainedOptnChar, lastSafeIndex + 1);

				string member = IdentifierHelper.GetIdentifierAt(line, periodIndex + 1);
				// A '.' without a following identifier ends the chain at the last complete part.
				if (member.Length == 0)
					return currentIndex;

				lastSafeIndex = periodIndex + member.Length;
				if (lastSafeIndex == line.Length - 1)
					return lastSafeIndex;

				currentIndex = lastSafeIndex;
				chainedOptnChar = Utility.NextNonSpaceChar(line, lastSafeIndex + 1);

				// Handle a generic argument:
				if (chainedOptnChar == '<')
				{
					int openBracketIdx = line.IndexOf(chainedOptnChar, lastSafeIndex + 1);

					int closeIndex = BracketMatching.GetClosingAngleIndex(line, openBracketIdx);
					if (closeIndex == -1)
						return lastSafeIndex;

					lastSafeIndex = closeIndex;
					if (lastSafeIndex == line.Length - 1)
						return lastSafeIndex;

					currentIndex = closeIndex;
					chainedOptnChar = Utility.NextNonSpaceChar(line, closeIndex + 1);
				}

				if (chainedOptnChar == '(')
				{
					// A method call:
					int bracketIndex = line.IndexOf(chainedOptnChar, lastSafeIndex + 1);

					int closeBracketIdx = BracketMatching.GetClosingIndex(line, bracketIndex);
					if (closeBracketIdx == -1)
						return lastSafeIndex;

					lastSafeIndex = closeBracketIdx;
					if (lastSafeIndex == line.Length - 1)
						return lastSafeIndex;

					currentIndex = closeBracketIdx;
					chainedOptnChar = Utility.NextNonSpaceChar(line, closeBracketIdx + 1);
				}
			}
			else if (chainedOptnChar == '[' || chainedOptnChar == '(')
			{
				int openBracketIdx = line.IndexOf(chainedOptnChar, lastSafeIndex + 1);

				int closeIndex = BracketMatching.GetClosingIndex(line, openBracketIdx);
				if (closeIndex == -1)
					return lastSafeIndex;

				lastSafeIndex = closeIndex;
				if (lastSafeIndex == line.Length - 1)
					return lastSafeIndex;

				currentIndex = closeIndex;
				chainedOptnChar = Utility.NextNonSpaceChar(line, closeIndex + 1);
			}
			else
			{
				// Handle a further null-conditional operator in the chain:
				if (chainedOptnChar != '?' || Utility.StartsWithAt(line, lastSafeIndex + 1, "??", true, true))
					break;

				lastSafeIndex = line.IndexOf(chainedOptnChar, lastSafeIndex + 1);

				if (lastSafeIndex == line.Length - 1)
					return lastSafeIndex;

				currentIndex = lastSafeIndex;
				chainedOptnChar = Utility.NextNonSpaceChar(line, lastSafeIndex + 1);
			}
		}

		return currentIndex;
	}

	/// <summary>
	/// Rewrites nullable type suffixes as System.Nullable: int? x becomes
	/// System.Nullable&lt;int&gt; x, and Node&lt;T&gt;? becomes
	/// System.Nullable&lt;Node&lt;T&gt;&gt;. The '?' is first replaced by '&gt;' and the prefix
	/// inserted after, so the earlier indexes stay valid. "??", "?." and "?(" are skipped, and so
	/// are indexers after a value and conditional operators.
	/// </summary>
	private static void ConvertNullableTypes(ref string line)
	{
		// Convert nullable value types (T?) to System.Nullable<T>:
		int nextQMarkIdx = -1;
		while ((nextQMarkIdx = Utility.IndexOfOutsideStrings(line, '?', nextQMarkIdx + 1)) > -1)
		{
			if (AppCore.IsCancelled) return;

			if (nextQMarkIdx + 1 < line.Length)
			{
				// Moves past the second '?' of "??" so it is not examined again.
				if (line[nextQMarkIdx + 1] == '?')
				{
					nextQMarkIdx++;
					continue;
				}
				else if (line[nextQMarkIdx + 1] == '.' || line[nextQMarkIdx + 1] == '(')
					continue;

				if (line[nextQMarkIdx + 1] == '[' && nextQMarkIdx + 2 < line.Length)
				{
					char c1 = Utility.NextNonSpaceChar(line, nextQMarkIdx + 2);

					if (c1 != ']' && c1 != ',')
					{
						string str = ConvertToDestinationLanguage.GetLeftOperand(line, nextQMarkIdx, SmartBoundaryOptions.None).Trim();

						if (str.Length > 0 && !Utility.StartsWithAt(str, 0, CsToVbReservedWords.BuiltInTypePrefix, false, true))
							continue;
					}
				}
			}

			// Skip the conditional operator:
			int colonIdx = Utility.IndexOfCode(line, ":", nextQMarkIdx, true);
			if (colonIdx > -1)
			{
				bool isInsideParens = BracketMatching.IsInside(line, nextQMarkIdx, BracketType.Round);

				while (isInsideParens != BracketMatching.IsInside(line, colonIdx, BracketType.Round))
				{
					colonIdx = Utility.IndexOfCode(line, ":", colonIdx + 1, true);
					if (colonIdx == -1)
						break;
				}

				if (colonIdx > -1 && ((nextQMarkIdx - 1 > -1 && char.IsWhiteSpace(line[nextQMarkIdx - 1])) || ConvertToDestinationLanguage.IsConditionalOperator(line, nextQMarkIdx)))
					continue;
			}

			if (Utility.PreviousNonSpaceChar(line, nextQMarkIdx - 1) == '>')
			{
				int prevCloseIdx = line.LastIndexOf('>', nextQMarkIdx - 1);
				int openIdx = BracketMatching.GetOpeningAngleIndex(line, prevCloseIdx);
				if (openIdx > -1)
				{
					// Handle a nullable generic type (MyGenericType<Node>?):
					string typeName = IdentifierHelper.GetIdentifierBefore(line, openIdx - 1);
					if (typeName.Length > 0)
					{
						int typeIdx = StringBuilderCSharp.LastIndexOf(line, typeName, openIdx);

						line = line.Remove(nextQMarkIdx, 1);
						line = line.Insert(nextQMarkIdx, ">");
						line = line.Insert(typeIdx, "System.Nullable<");
					}
				}
			}
			else
			{
				string typeName = IdentifierHelper.GetIdentifierBefore(line, nextQMarkIdx - 1);
				if (typeName.Length > 0)
				{
					int typeIdx = StringBuilderCSharp.LastIndexOf(line, typeName, nextQMarkIdx);

					line = line.Remove(nextQMarkIdx, 1);
					line = line.Insert(nextQMarkIdx, ">");
					line = line.Insert(typeIdx, "System.Nullable<");
				}
			}
		}
	}

	/// <summary>
	/// Moves ref modifiers in front of member modifiers and repeats until a pass changes nothing.
	/// public static readonly becomes readonly public static: static readonly is swapped first,
	/// then public readonly.
	/// </summary>
	private static void NormalizeModifierOrder(ref string line)
	{
		string[] refModifiers = { CSharpKeywords.Scoped, CSharpKeywords.Out, CSharpKeywords.Ref + " " + CSharpKeywords.Readonly, CSharpKeywords.Ref, CSharpKeywords.Readonly };
		string[] memberModifiers = { CSharpKeywords.Static, CSharpKeywords.Public, CSharpKeywords.Private, CSharpKeywords.Protected, CSharpKeywords.Internal, CSharpKeywords.New };

		bool needMoreWork = true;
		string previous = line;
		while (needMoreWork)
		{
			if (AppCore.IsCancelled) return;

			for (int i = 0; i < refModifiers.Length; i++)
				for (int j = 0; j < memberModifiers.Length; j++)
					line = Utility.ReplaceWord(line, memberModifiers[j] + " " + refModifiers[i], refModifiers[i] + " " + memberModifiers[j], false, true);

			if (line != previous)
			{
				needMoreWork = true;
				previous = line;
			}
			else
				needMoreWork = false;
		}
	}

	/// <summary>
	/// Decides whether the line must be split or joined. splitIndex is the index of the last
	/// character that stays on the first part, and needsJoin means the statement continues on the
	/// next line. It keeps braceIndents in step with lone braces. It checks enum bodies, keywords
	/// that take a statement, labels and case labels, and then scans literals, brackets and braces.
	/// A line with no ';' that reaches the end is joined unless the next line starts with a brace.
	/// </summary>
	private static void FindStatementSplit(ref string line, string nextLine, List<string> lines, ref int nextLineIndex, Stack<string> braceIndents, bool inEnumBody, out bool needsJoin, out int splitIndex, out int unclosedBraceIndex)
	{
		needsJoin = false;

		splitIndex = -1;
		unclosedBraceIndex = -1;

		string trimmed = line.TrimStart();

		if (trimmed == "{")
		{
			braceIndents.Push(Utility.LeadingWhitespace(line));
			return;
		}
		else if (trimmed == "}")
		{
			if (braceIndents.Count > 0)
				braceIndents.Pop();

			// A "}" followed by a line starting with '=' is part of an expression, so the two are
			// joined.
			if (nextLine.StartsWith('='))
				needsJoin = true;

			return;
		}
		else if (trimmed == "};")
		{
			if (braceIndents.Count > 0)
				braceIndents.Pop();

			return;
		}
		else if (trimmed.StartsWith('{'))
		{
			braceIndents.Push(Utility.LeadingWhitespace(line));
			splitIndex = line.IndexOf('{');
			return;
		}
		else if (trimmed.StartsWith('}'))
		{
			if (braceIndents.Count > 0)
				braceIndents.Pop();

			int idx = line.IndexOf('}');
			// "}; x" splits after the ';', and "} x" after the '}', except before while (the end
			// of a do loop) or '='.
			if (idx < line.Length - 1)
			{
				if (Utility.NextNonSpaceChar(trimmed, 1) == ';')
				{
					splitIndex = idx + 1;
					return;
				}
				else if (!Utility.StartsWithAt(line.Substring(idx + 1).TrimStart(), 0, "while", false, true) && Utility.NextNonSpaceChar(line, idx + 1) != '=')
				{
					splitIndex = idx;
					return;
				}
			}
		}

		// In an enum body a '}' on the line splits before it. A trailing comma is dropped when the
		// next line closes the body, and a comma starting the next line is moved to the end of
		// this one.
		if (inEnumBody)
		{
			int nextBrace = Utility.IndexOfOutsideStrings(line, '}', 0);
			if (nextBrace > -1)
			{
				splitIndex = nextBrace - 1;
				return;
			}
			else if (trimmed.EndsWith(','))
			{
				if (!trimmed.StartsWith('[') || !BracketMatching.IsInside(trimmed, trimmed.Length - 1, BracketType.Square))
				{
					if (nextLine.StartsWith('}'))
						line = line.TrimEnd(',');

					return;
				}
			}
			else if (nextLine.StartsWith('}'))
				return;
			else if (nextLine.StartsWith(','))
			{
				line = line + ",";
				lines[nextLineIndex] = Utility.LeadingWhitespace(lines[nextLineIndex]) + lines[nextLineIndex].TrimStart().TrimStart(',');
				return;
			}
		}

		int keywordLength = 0;
		bool hasParenthesizedHeader = false;

		string firstWord = IdentifierHelper.GetIdentifierAt(trimmed, 0);
		if (firstWord == CSharpKeywords.Do)
			keywordLength = CSharpKeywords.Do.Length;
		else if (firstWord == CSharpKeywords.Try)
			keywordLength = CSharpKeywords.Try.Length;
		else if (firstWord == CSharpKeywords.Finally)
			keywordLength = CSharpKeywords.Finally.Length;
		else if (firstWord == CSharpKeywords.Else)
		{
			// else if is handled like if, by its parenthesized header; a plain else takes a
			// statement after the keyword.
			if (Utility.StartsWithAt(trimmed, CSharpKeywords.Else.Length, CSharpKeywords.If, true, true))
				hasParenthesizedHeader = true;
			else
				keywordLength = CSharpKeywords.Else.Length;
		}
		else if (firstWord == CSharpKeywords.Catch)
		{
			int idx = StringBuilderCSharp.IndexOf(line, CSharpKeywords.Catch) + CSharpKeywords.Catch.Length;
			if (Utility.NextNonSpaceChar(line, idx) == '(')
				hasParenthesizedHeader = true;
			else if (trimmed == CSharpKeywords.Catch && nextLine.StartsWith('('))
				hasParenthesizedHeader = true;
		}
		else if (firstWord == CSharpKeywords.If || firstWord == CSharpKeywords.For || firstWord == CSharpKeywords.Foreach || firstWord == CSharpKeywords.While || firstWord == CSharpKeywords.Switch || (firstWord == CSharpKeywords.Using && StringBuilderCSharp.StartsWith(StringBuilderCSharp.RemoveSpaces(line), CSharpKeywords.Using + "(")) || firstWord == "lock" || firstWord == "fixed")
			hasParenthesizedHeader = true;
		else if (Utility.StartsWithAt(trimmed, 0, CSharpKeywords.Case, false, true))
		{
			// A case label runs up to its first ':' outside strings.
			int colonIndex = Utility.IndexOfOutsideStrings(line, ':', 0);

			if (colonIndex > -1)
				keywordLength = line.Substring(0, colonIndex + 1).AsSpan().Trim().Length;
		}
		else if (line.IndexOf(':') > -1)
		{
			// Check for a label:
			int labelSeparator = Utility.IndexOfOutsideStrings(trimmed, ':', 0);
			// A label is an identifier before a ':' that is not "::" and comes before any '?'.
			if (labelSeparator > -1)
			{
				int questionIndex = trimmed.IndexOf('?');
				if (questionIndex == -1 || questionIndex > labelSeparator)
					if (labelSeparator == trimmed.Length - 1 || trimmed[labelSeparator + 1] != ':') // Not a scope operator.
						if (IdentifierHelper.IsIdentifier(trimmed.Substring(0, labelSeparator).TrimEnd()))
							keywordLength = labelSeparator + 1;
			}
		}

		// A header closed on this line splits after its ')'. An unclosed header, or a keyword
		// without '(' on a line not ending with ';', joins with the next line.
		if (hasParenthesizedHeader)
		{
			int openParen = line.IndexOf('(');
			if (openParen > -1)
			{
				int closeParen = BracketMatching.GetClosingIndex(line, openParen);
				if (closeParen > -1 && closeParen < line.Length)
				{
					splitIndex = closeParen;
					return;
				}

				needsJoin = true;
				return;
			}

			if (!line.EndsWith(';'))
			{
				needsJoin = true;
				return;
			}
		}
		else if (keywordLength > 0)
		{
			// Text after a keyword or label splits after them: else x = 1; splits at the last
			// character of else.
			if (trimmed.Length > keywordLength)
				splitIndex = Utility.LeadingWhitespace(line).Length + keywordLength - 1;

			return;
		}

		int delimiterIndex = -1;

		while (delimiterIndex < line.Length - 1 && (delimiterIndex = line.IndexOfAny(StatementDelimiters, delimiterIndex + 1)) > -1)
		{
			if (AppCore.IsCancelled) return;

			// Literals are skipped whole, and an unterminated one joins with the next line.
			if (line[delimiterIndex] == '"')
			{
				delimiterIndex = Utility.SkipStringLiteral(line, delimiterIndex);

				if (delimiterIndex == -1)
				{
					needsJoin = true;
					return;
				}
			}
			else if (line[delimiterIndex] == '\'')
			{
				delimiterIndex = Utility.SkipCharLiteral(line, delimiterIndex);

				if (delimiterIndex == -1)
				{
					needsJoin = true;
					return;
				}
			}
			else if (line[delimiterIndex] == ';')
			{
				// A ';' before the end splits after it; a ';' at the end ends the scan with no
				// split.
				if (delimiterIndex < line.Length - 1)
					splitIndex = delimiterIndex;

				return;
			}
			else if (line[delimiterIndex] == '}')
			{
				// A '}' inside the line splits before it, unless it is followed by '=' or while.
				if (delimiterIndex < line.Length - 1 && Utility.NextNonSpaceChar(line, delimiterIndex + 1) != '=' && !Utility.StartsWithAt(line, delimiterIndex + 1, CSharpKeywords.While, true, true))
				{
					splitIndex = delimiterIndex - 1;
					return;
				}
			}
			else if (line[delimiterIndex] == '{')
			{
				char charBefore = Utility.PreviousNonSpaceChar(line, delimiterIndex - 1);

				// A brace after [...] preceded by the NewArray keyword splits before the brace.
				if (charBefore == ']')
				{
					// For the case of an array initializer:
					int closeBracket = line.LastIndexOf(']', delimiterIndex - 1);
					int openBracket = BracketMatching.GetOpeningIndex(line, closeBracket);

					if (openBracket > -1 && IdentifierHelper.GetWordBefore(line, openBracket - 1) == CSharpKeywords.NewArray)
					{
						splitIndex = delimiterIndex - 1;
						return;
					}
				}
				else
				{
					if (charBefore == ')')
					{
						int closeParen = line.LastIndexOf(')', delimiterIndex);
						int openParen = BracketMatching.GetOpeningIndex(line, closeParen);

						// A brace after an is (...) pattern or after is, or or and is a property
						// pattern, so it is skipped to its matching '}'.
						if (openParen > -1 && Utility.EndsWithAt(line, openParen - 1, "is", true, true)) // Pattern matching.
						{
							delimiterIndex = BracketMatching.GetClosingIndex(line, delimiterIndex);
							continue;
						}
					}

					// A brace right after '=' is an initializer and is skipped whole below.
					if (charBefore != '=')
					{
						bool isInitializer = false;
						string previousWord = IdentifierHelper.GetIdentifierBefore(line, delimiterIndex - 1);

						if (previousWord == CSharpKeywords.New)
							isInitializer = true;
						else if (previousWord == "with")
							isInitializer = true;
						else
						{
							if (previousWord == "is" || previousWord == "or" || previousWord == "and") // Property pattern.
							{
								delimiterIndex = BracketMatching.GetClosingIndex(line, delimiterIndex);
								continue;
							}

							int searchEnd;
							if (charBefore == ')')
							{
								int closeParen = line.LastIndexOf(')', delimiterIndex - 1);
								int openParen = BracketMatching.GetOpeningIndex(line, closeParen);
								if (openParen > -1)
									searchEnd = openParen;
								else
								{
									if (delimiterIndex == line.Length - 1)
									{
										needsJoin = true;
										return;
									}

									delimiterIndex = BracketMatching.GetClosingIndex(line, delimiterIndex);
									if (delimiterIndex != -1)
										continue;

									needsJoin = true;
									return;
								}
							}
							else
								searchEnd = delimiterIndex;

							// Check for an object or collection initializer after "new":
							int newIndex = Utility.LastIndexOfWord(line, CSharpKeywords.New, searchEnd, true);
							if (newIndex > -1 && newIndex < searchEnd)
							{
								int typeStart = newIndex + CSharpKeywords.New.Length;
								string typeText = line.Substring(typeStart, delimiterIndex - typeStart).Trim();
								if (typeText == "()")
									isInitializer = true;
								else
								{
									if (typeText.EndsWith(')'))
									{
										int openParen = BracketMatching.GetOpeningIndex(typeText, typeText.Length - 1);
										if (openParen > -1)
											typeText = typeText.Substring(0, openParen).TrimEnd();
									}

									if (typeText.EndsWith('>'))
									{
										int openAngle = BracketMatching.GetOpeningIndex(typeText, typeText.Length - 1);
										if (openAngle > -1)
											typeText = typeText.Substring(0, openAngle).TrimEnd();
									}

									if (typeText.Length > 0 && IdentifierHelper.IsIdentifier(typeText))
										isInitializer = true;
								}
							}
						}

						// Any other brace opens a block, so the line splits before it.
						if (!isInitializer)
						{
							splitIndex = delimiterIndex - 1;
							return;
						}
					}
				}

				int braceStart = delimiterIndex;
				delimiterIndex = BracketMatching.GetClosingIndex(line, delimiterIndex);
				// An unclosed initializer brace joins with the next line, and its position is
				// reported.
				if (delimiterIndex == -1)
				{
					unclosedBraceIndex = braceStart;
					needsJoin = true;
					return;
				}
			}
			else if (line[delimiterIndex] == '[')
			{
				delimiterIndex = BracketMatching.GetClosingSquareIndex(line, delimiterIndex);
				if (delimiterIndex == -1)
				{
					needsJoin = true;
					return;
				}

				string noSpaces = StringBuilderCSharp.RemoveSpaces(trimmed);
				// An assembly or module attribute that fills the line needs no split or join.
				if (delimiterIndex == line.Length - 1 && (StringBuilderCSharp.StartsWith(noSpaces, "[assembly") || StringBuilderCSharp.StartsWith(noSpaces, "[module")))
					return;
			}
			else if (line[delimiterIndex] == '(')
			{
				int openParenIndex = delimiterIndex;

				delimiterIndex = BracketMatching.GetClosingIndex(line, delimiterIndex);
				if (delimiterIndex == -1)
				{
					// An unclosed '(' on a line ending in "=>" before a line starting with '{'
					// joins only inside a this or base initializer, as in public B1() : this(x =>
					// { }).
					if (nextLine.StartsWith('{') && StringBuilderCSharp.EndsWith(line, "=>") && StringBuilderCSharp.IndexOf(line, "=>", openParenIndex) == line.Length - "=>".Length)
					{
						// A lambda argument of a constructor initializer, for example: public B1() : this(x => { })
						if (Utility.IndexOfOutsideStrings(line, ": this", 0, true) > -1 || Utility.IndexOfOutsideStrings(line, ":this", 0, true) > -1 || Utility.IndexOfOutsideStrings(line, ": base", 0, true) > -1 || Utility.IndexOfOutsideStrings(line, ":base", 0, true) > -1)
							needsJoin = true;

						return;
					}

					// A switch expression header is left for ConvertSwitchExpression; one ending
					// in "switch {" splits before the brace.
					if (StringBuilderCSharp.EndsWith(line, " switch") && nextLine.StartsWith('{'))
						return;

					if (StringBuilderCSharp.EndsWith(line, " switch {") || StringBuilderCSharp.EndsWith(line, " switch{"))
					{
						splitIndex = line.LastIndexOf('{') - 1;
						return;
					}

					needsJoin = true;
					return;
				}

				// Check for lambdas with block bodies within the parentheses:
				int arrowIndex = openParenIndex;
				// Looks for block-bodied lambdas inside the closed parentheses and splits before
				// their body, except lambdas that are arguments of this(...) or base(...).
				while (true)
				{
					int next = Utility.IndexOfOutsideStrings(line, "=>", arrowIndex + 1, true);
					arrowIndex = next;

					if (next == -1 || arrowIndex >= delimiterIndex)
						break;

					if (AppCore.IsCancelled) return;

					char afterArrow = Utility.NextNonSpaceChar(line, arrowIndex + "=>".Length);
					if (afterArrow == '(')
					{
						int openParen = line.IndexOf('(', arrowIndex);
						int closeParen = BracketMatching.GetClosingIndex(line, openParen);
						if (closeParen > -1 && Utility.NextNonSpaceChar(line, closeParen + 1) == '{')
						{
							splitIndex = closeParen;
							return;
						}
					}
					else if (afterArrow == '{')
					{
						if (BracketMatching.IsInside(line, delimiterIndex - 1, BracketType.Round, out int openIdx))
						{
							int previousOpen = BracketMatching.GetOpeningIndex(line, openIdx);

							if (previousOpen > -1 && (Utility.EndsWithAt(line, previousOpen, "this(", false, true) || Utility.EndsWithAt(line, previousOpen, "base(", false, true)))
								continue; // This lambda is an argument of a constructor initializer.
						}

						int braceIndex = line.IndexOf('{', arrowIndex + "=>".Length);

						splitIndex = braceIndex - 1;

						return;
					}
				}
			}
		}

		// When the next line starts with '{', these endings join this line to it: ']' that is not
		// an attribute, an unmatched ')', '=', with, new() outside a where clause, or a trailing
		// new with an optional type.
		if (nextLine.StartsWith('{'))
		{
			if (trimmed.EndsWith(']'))
			{
				if (!StatementInfo.IsAttribute(line))
				{
					needsJoin = true;
					return;
				}
			}
			else
			{
				if (trimmed.EndsWith(')') && BracketMatching.GetOpeningIndex(trimmed, trimmed.Length - 1) == -1)
				{
					needsJoin = true;
					return;
				}

				if (trimmed.EndsWith('='))
				{
					needsJoin = true;
					return;
				}

				if (Utility.EndsWithAt(trimmed, trimmed.Length - 1, "with", true, true))
				{
					needsJoin = true;
					return;
				}

				if (Utility.EndsWithAt(trimmed, trimmed.Length - 1, "new()", false, true) && Utility.IndexOfWord(trimmed, "where", 0, true) == -1) // Not a constructor constraint.
				{
					needsJoin = true;
					return;
				}

				// Check for an object creation that continues on the next line:
				int newIdx = line.Length;

				// Takes the last new that is not inside parentheses.
				do
				{
					newIdx = Utility.LastIndexOfWord(line, CSharpKeywords.New, newIdx - 1, true);
				}
				while (newIdx > -1 && BracketMatching.IsInside(line, newIdx, BracketType.Round));

				if (newIdx > -1 && line.IndexOf(';', newIdx) == -1)
				{
					if (newIdx + CSharpKeywords.New.Length == line.Length)
					{
						needsJoin = true;
						return;
					}

					string newObj = line.Substring(newIdx + CSharpKeywords.New.Length).Trim();
					if (newObj.EndsWith(')'))
					{
						int openIdx = BracketMatching.GetOpeningIndex(newObj, newObj.Length - 1);
						if (openIdx > -1)
							newObj = newObj.Substring(0, openIdx).TrimEnd();
					}

					if (newObj.EndsWith('>'))
					{
						int openIdx = BracketMatching.GetOpeningIndex(newObj, newObj.Length - 1);
						if (openIdx > -1)
							newObj = newObj.Substring(0, openIdx).TrimEnd();
					}

					if (newObj.Length > 0 && IdentifierHelper.IsIdentifier(newObj))
					{
						needsJoin = true;
						return;
					}
				}
			}
		}
		else if (nextLine.StartsWith('}'))
		{
			// When the next line starts with '}', a line with an unfinished '{' joins with it.
			if (line.IndexOf('{') > -1)
			{
				needsJoin = true;
				return;
			}
		}
		else
		{
			// Neither brace follows, so a statement without ';' continues on the next line.
			needsJoin = true;
			return;
		}
	}

	/// <summary>
	/// Handles a line ending in switch whose next line opens a block. For VB, Java and Python, an
	/// expression-bodied member returning a switch expression is first wrapped in braces with a
	/// return line, and false is returned. Otherwise the switch expression becomes a switch
	/// statement that assigns a temporary variable, and the line uses that variable. If this is not
	/// possible, everything is commented out with an error. Returns true in both of those cases.
	/// </summary>
	private static bool ConvertSwitchExpression(ref string line, List<string> lines, ref int lineIndex)
	{
		if (Utility.EndsWithAt(line, line.Length - 1, CSharpKeywords.Switch, false, true) && BlockFinder.NextLineStartsBlock(line, lines, lineIndex, out int blockStart))
		{
			if (ProjectInfoCSharp.TargetIsVB || ProjectInfoCSharp.TargetIsJava || ProjectInfoCSharp.TargetIsPython)
			{
				// Convert an expression-bodied member that returns a switch expression:
				int switchIndex = StringBuilderCSharp.LastIndexOf(line, CSharpKeywords.Switch);
				int arrowIndex = Utility.IndexOfToken(line, "=>", switchIndex, true);

				if (arrowIndex > -1)
				{
					string declaration = line.Substring(0, arrowIndex).TrimEnd();

					if (StatementInfo.IsMemberDeclaration(declaration, "", out bool _, out bool _, out bool _))
					{
						string body = line.Substring(arrowIndex);

						int blockEnd = BlockFinder.GetBlockEndIndex(lines, blockStart);

						string indent = Utility.LeadingWhitespace(line);

						// The closing brace goes after the block end first, so the inserts at
						// lineIndex + 1 do not move its position.
						lines.Insert(blockEnd + 1, indent + "}");

						lines.Insert(lineIndex + 1, indent + "{");

						lines.Insert(lineIndex + 2, indent + IndentingCSharp.Indent + "return " + body.Substring("=>".Length).TrimStart());

						line = declaration;

						// False lets ConvertCode go on with the declaration; the inserted return
						// line holding the switch expression is reached later.
						return false;
					}
				}
			}

			bool parsed = StatementInfo.ParseSwitchExpression(line, lines, blockStart, out int switchEnd, out int expressionStart, out string governingExpression);
			string declarationLine = "";

			if (parsed)
			{
				// Convert the switch expression to a switch statement that assigns a temporary variable:
				string indent = Utility.LeadingWhitespace(line);
				string resultVariable = IndentingCSharp.TempVariableName;
				// var s = x switch { 1 => "a", _ => "b" }; becomes a declaration of the temporary,
				// then switch (x) with case 1: and default: arms that assign it and break, then
				// var s = followed by the temporary name. The type comes from the first arm value
				// TypeInference can type.
				List<string> switchLines = new List<string>();
				int governingIndex = StringBuilderCSharp.LastIndexOf(line, governingExpression, expressionStart);

				switchLines.Add(indent + CSharpKeywords.Switch + " (" + governingExpression + ")");

				for (int j = blockStart; j < switchEnd; j++)
				{
					string armLine = lines[j].TrimEnd();

					if (Utility.StartsWithAt(armLine, 0, CommentsConverter.SourceCommentMarker, true, true))
						switchLines.Add(armLine);
					else if (armLine.AsSpan().TrimStart().Length == 0)
						switchLines.Add(armLine);
					else
					{
						CommentsConverter.ExtractComment(ref armLine, out string armComment);

						bool addBreak = false;
						string assignment = "";

						int armArrow = StringBuilderCSharp.IndexOf(armLine, "=>");
						if (armArrow > -1)
						{
							// The arm value loses its trailing comma and spaces before use.
							string value = armLine.Substring(armArrow + "=>".Length).TrimStart().TrimEnd(new char[] { ',', ' ', '\t' });

							if (declarationLine.Length == 0 && TypeInference.TryGetDeclaration(value, out string modifiers, out string typeName, out string separator, true, false))
								declarationLine = indent + modifiers + typeName + separator + " " + resultVariable + ";";

							// The discard arm _ becomes the default label.
							if (Utility.StartsWithAt(armLine, 0, '_', true))
							{
								string defaultLine = indent + IndentingCSharp.Indent + "default:";
								if (armComment.Length > 0)
									defaultLine = defaultLine + " " + CommentsConverter.SourceCommentMarker + armComment;
								switchLines.Add(defaultLine);
							}
							else
							{
								// Patterns joined with or, or separated by commas outside
								// brackets, each get their own case label; the arm's comment goes
								// on the first of them.
								List<string> patterns = Utility.SplitOutsideBrackets(Utility.ReplaceOutsideStrings(armLine.Substring(0, armArrow).Trim(), " or ", ", ", true, true), ',', false);
								for (int k = 0; k < patterns.Count; k++)
								{
									string caseLine = indent + IndentingCSharp.Indent + "case " + patterns[k].Trim() + ":";
									if (armComment.Length > 0)
									{
										caseLine = caseLine + " " + CommentsConverter.SourceCommentMarker + armComment;
										armComment = "";
									}
									switchLines.Add(caseLine);
								}
							}

							// A throw arm keeps the throw as a statement instead of assigning it.
							if (StringBuilderCSharp.StartsWith(value, "throw "))
								assignment = indent + IndentingCSharp.Indent + IndentingCSharp.Indent + value + ";";
							else
								assignment = indent + IndentingCSharp.Indent + IndentingCSharp.Indent + resultVariable + " = " + value + ";";

							addBreak = true;
						}
						else
						{
							if (armComment.Length > 0)
								armLine = armLine + " " + CommentsConverter.SourceCommentMarker + armComment;
							switchLines.Add(armLine);
						}

						if (assignment.Length > 0)
							switchLines.Add(assignment);

						if (addBreak)
							switchLines.Add(indent + IndentingCSharp.Indent + IndentingCSharp.Indent + CSharpKeywords.Break + ";");
					}
				}

				// Without a declared type the temporary cannot be declared, so the conversion is
				// given up and handled below.
				if (declarationLine.Length > 0)
				{
					line = line.Substring(0, governingIndex) + resultVariable;

					string endLine = lines[switchEnd].TrimEnd();
					int closeBrace = endLine.IndexOf('}');

					// Text after the closing brace, such as ";", is kept on the rewritten line.
					// Otherwise a following code line starting with ')' is pulled onto it and
					// consumed.
					if (closeBrace < endLine.Length - 1)
					{
						string restOfLine = endLine.Substring(closeBrace + 1);
						line = line + restOfLine;
					}
					else
					{
						int adjacentIndex = ConvertToDestinationLanguage.NextCodeLineIndex(lines, switchEnd + 1);

						if (adjacentIndex > -1)
						{
							string adjacentLine = lines[adjacentIndex].Trim();

							if (adjacentLine.StartsWith(')'))
							{
								lines[adjacentIndex] = "ignore";
								line = line + adjacentLine;
							}
						}
					}

					switchLines.Add(endLine.Substring(0, closeBrace + 1));

					// All lines of the switch block are consumed; their content was copied to
					// switchLines.
					for (int j = blockStart; j <= switchEnd; j++)
						lines[j] = "ignore";

					int insertIndex = lineIndex;

					bool braceInserted = false;
					// Inserted lines get their own braces when the statement needs them, so they
					// stay together as one statement.
					if (StatementBlocks.NeedsBraces(lines, lineIndex))
					{
						insertIndex++;
						lines.Insert(insertIndex, Utility.AdjustIndent(indent, Options.Formatting.BlockIndentLevel) + "{");
						braceInserted = true;
					}

					insertIndex++;
					lines.Insert(insertIndex, declarationLine);

					foreach (string switchLine in switchLines)
					{
						insertIndex++;
						lines.Insert(insertIndex, switchLine);
					}

					insertIndex++;
					lines.Insert(insertIndex, line);

					if (braceInserted)
					{
						insertIndex++;
						lines.Insert(insertIndex, Utility.AdjustIndent(indent, Options.Formatting.BlockIndentLevel) + "}");
					}
				}
			}

			// When parsing fails or no type is found, the line, the block and a following line
			// starting with ')', ',' or ';' are commented out. An empty statement line is added
			// after them when braces are needed.
			if (!parsed || declarationLine.Length == 0)
			{
				// The switch expression cannot be converted, so comment it out:
				line = CommentsConverter.CommentOut(line);

				for (int j = blockStart; j <= switchEnd; j++)
					lines[j] = CommentsConverter.CommentOutLine(lines[j]);

				int lastIndex;

				if (switchEnd + 1 < lines.Count)
				{
					int nextIndex = ConvertToDestinationLanguage.NextCodeLineIndex(lines, switchEnd + 1);

					if (nextIndex > -1)
					{
						string next = lines[nextIndex].TrimStart();

						if (next.StartsWith(')') || next.StartsWith(',') || next.StartsWith(';'))
						{
							lastIndex = nextIndex;

							lines[nextIndex] = CommentsConverter.CommentOutLine(lines[nextIndex]);
						}
						else
							lastIndex = switchEnd;
					}
					else
						lastIndex = switchEnd;
				}
				else
					lastIndex = switchEnd;

				if (StatementBlocks.NeedsBraces(lines, lineIndex) && StringBuilderCSharp.StartsWith(lines[lastIndex], CommentsConverter.SourceCommentMarker))
					lines.Insert(lastIndex + 1, Utility.LeadingWhitespace(lines[lastIndex].Substring(CommentsConverter.SourceCommentMarker.Length)) + ";");

				ConversionError.AddError(ErrorDescription.SwitchExpressionNotConverted);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Rewrites nested collection types as interfaces. List&lt;int&gt;.Enumerator becomes
	/// System.Collections.Generic.IEnumerator&lt;int&gt;, and a dictionary's Enumerator becomes
	/// IEnumerator of DictionaryEntry with the type arguments. KeyCollection.Enumerator and
	/// ValueCollection.Enumerator become IEnumerator of the key or value type. Bare KeyCollection
	/// becomes ISet of the key type, and ValueCollection becomes ICollection of the value type.
	/// </summary>
	private static void ConvertEnumeratorTypes(ref string line)
	{
		if (StringBuilderCSharp.IndexOf(line, ".Enumerator") > -1)
		{
			foreach (string typeName in ListTypeNames)
			{
				int idx = -1;
				while ((idx = Utility.IndexOfWord(line, typeName, idx + 1, true)) > -1)
				{
					if (AppCore.IsCancelled) return;

					if (Utility.StartsWithAt(line, idx + typeName.Length, "<", true, true))
					{
						int openAngle = line.IndexOf('<', idx + typeName.Length);
						int closeAngle = BracketMatching.GetClosingAngleIndex(line, openAngle);
						if (closeAngle > -1 && Utility.StartsWithAt(line, closeAngle + 1, ".Enumerator", false, true))
						{
							// Index just past "Enumerator": for List<int>.Enumerator, openAngle is
							// 4, closeAngle is 8, and the end is 8 + 11 + 1 = 20, the full length.
							int endIndex = closeAngle + ".Enumerator".Length + 1;
							string typeArguments = line.Substring(openAngle, 1 + closeAngle - openAngle);
							line = StringBuilderCSharp.ReplaceAt(line, idx, endIndex - idx, "System.Collections.Generic.IEnumerator" + typeArguments);
						}
					}
				}
			}
		}

		// Checked again because the list rewrite may have replaced every ".Enumerator".
		if (StringBuilderCSharp.IndexOf(line, ".Enumerator") > -1)
		{
			foreach (string typeName in DictionaryTypeNames)
			{
				int idx = -1;
				while ((idx = Utility.IndexOfWord(line, typeName, idx + 1, true)) > -1)
				{
					if (AppCore.IsCancelled) return;

					if (Utility.StartsWithAt(line, idx + typeName.Length, "<", true, true))
					{
						int openAngle = line.IndexOf('<', idx + typeName.Length);
						int closeAngle = BracketMatching.GetClosingAngleIndex(line, openAngle);
						if (closeAngle > -1 && Utility.StartsWithAt(line, closeAngle + 1, ".Enumerator", false, true))
						{
							int endIndex = closeAngle + ".Enumerator".Length + 1;
							string typeArguments = line.Substring(openAngle, 1 + closeAngle - openAngle);
							line = StringBuilderCSharp.ReplaceAt(line, idx, endIndex - idx, "System.Collections.Generic.IEnumerator<System.Collections.DictionaryEntry" + typeArguments + ">");
						}
					}
				}
			}
		}

		string[] collectionNames = new string[] { "KeyCollection", "ValueCollection" };

		// The Enumerator forms are handled before the bare collection names, so the shorter match
		// cannot consume the front of the longer one.
		foreach (string collectionName in collectionNames)
		{
			int idx = -1;
			while ((idx = Utility.IndexOfOutsideStrings(line, ">." + collectionName + ".Enumerator", idx + 1, true)) > -1)
			{
				if (AppCore.IsCancelled) return;

				int closeAngle = line.LastIndexOf('>', idx);
				int openAngle = BracketMatching.GetOpeningIndex(line, closeAngle);
				if (openAngle > -1)
				{
					string typeName = IdentifierHelper.GetIdentifierBefore(line, openAngle - 1);
					if (typeName.Length > 0)
					{
						int typeIndex = StringBuilderCSharp.LastIndexOf(line, typeName, openAngle);
						string typeArguments = BracketMatching.GetInnerText(line, openAngle, closeAngle);
						if (typeArguments.Length > 0)
						{
							List<string> arguments = Utility.SplitOutsideBrackets(typeArguments, ',', false);
							// Only two type arguments are accepted; KeyCollection takes the first
							// as its element type and ValueCollection takes the second.
							if (arguments.Count == 2)
							{
								string elementType;
								if (collectionName == "KeyCollection")
									elementType = arguments[0].Trim();
								else
									elementType = arguments[1].Trim();

								string replacement = "System.Collections.Generic.IEnumerator<" + elementType + ">";
								int endIndex = idx + ">".Length + 1 + collectionName.Length + ".Enumerator".Length;
								line = StringBuilderCSharp.ReplaceAt(line, typeIndex, endIndex - typeIndex, replacement);
							}
						}
					}
				}
			}
		}

		foreach (string collectionName in collectionNames)
		{
			int idx = -1;
			while ((idx = Utility.IndexOfOutsideStrings(line, ">." + collectionName, idx + 1, true)) > -1)
			{
				if (AppCore.IsCancelled) return;

				int closeAngle = line.LastIndexOf('>', idx);
				int openAngle = BracketMatching.GetOpeningIndex(line, closeAngle);
				if (openAngle > -1)
				{
					string typeName = IdentifierHelper.GetIdentifierBefore(line, openAngle - 1);
					if (typeName.Length > 0)
					{
						int typeIndex = StringBuilderCSharp.LastIndexOf(line, typeName, openAngle);
						string typeArguments = BracketMatching.GetInnerText(line, openAngle, closeAngle);
						if (typeArguments.Length > 0)
						{
							List<string> arguments = Utility.SplitOutsideBrackets(typeArguments, ',', false);
							if (arguments.Count == 2)
							{
								string elementType, interfaceName;
								if (collectionName == "KeyCollection")
								{
									elementType = arguments[0].Trim();
									interfaceName = "System.Collections.Generic.ISet";
								}
								else
								{
									elementType = arguments[1].Trim();
									interfaceName = "System.Collections.Generic.ICollection";
								}

								string replacement = interfaceName + "<" + elementType + ">";
								int endIndex = idx + ">".Length + 1 + collectionName.Length;
								line = StringBuilderCSharp.ReplaceAt(line, typeIndex, endIndex - typeIndex, replacement);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Replaces new System.Nullable&lt;T&gt;(value) with the value, and an empty argument list with
	/// CsToVbReservedWords.NullKeyword. When a var declaration is assigned from it through an '='
	/// at nesting depth 0, var becomes the System.Nullable type.
	/// </summary>
	private static void ConvertNullableConstructors(ref string line)
	{
		int idx = -1;
		while ((idx = Utility.IndexOfWord(line, "new System.Nullable", idx + 1, true)) > 0)
		{
			if (Utility.NextNonSpaceChar(line, idx + "new System.Nullable".Length) == '<')
			{
				int openAngle = line.IndexOf('<', idx);
				int closeAngle = BracketMatching.GetClosingAngleIndex(line, openAngle);
				if (closeAngle > -1 && closeAngle + 1 < line.Length && Utility.NextNonSpaceChar(line, closeAngle + 1) == '(')
				{
					int openParen = line.IndexOf('(', closeAngle + 1);
					int closeParen = BracketMatching.GetClosingIndex(line, openParen);
					if (closeParen > -1)
					{
						string typeArguments = line.Substring(openAngle, 1 + closeAngle - openAngle);
						string argument = BracketMatching.GetInnerText(line, openParen, closeParen);
						if (argument.Length == 0)
							line = StringBuilderCSharp.ReplaceAt(line, idx, 1 + closeParen - idx, CsToVbReservedWords.NullKeyword);
						else
							line = StringBuilderCSharp.ReplaceAt(line, idx, 1 + closeParen - idx, argument);

						if (Utility.StartsWithAt(line, 0, "var ", true, true) && Utility.PreviousNonSpaceChar(line, idx - 1) == '=' && BracketMatching.GetNestingDepth(line, line.LastIndexOf('=', idx - 1)) == 0)
						{
							int varIndex = StringBuilderCSharp.IndexOf(line, "var");
							line = StringBuilderCSharp.ReplaceAt(line, varIndex, "var".Length, "System.Nullable" + typeArguments);
						}
					}
				}
			}
		}
	}

	private static void ConvertMultilineComments(List<string> lines)
	{
		StatementBlocks.JoinContinuedLines(lines);

		bool inComment = false;
		bool isDocComment = false;

		int i = -1;
		while (i < lines.Count - 1)
		{
			if (AppCore.IsCancelled) return;

			ConversionError.BeginLine();

			i++;

			int lineIndex = i;

			string line = lines[i];

			if (!inComment)
			{
				// Outside a block comment, lines that already start with a line comment are left
				// alone.
				if (Utility.StartsWithAt(line, 0, CommentsConverter.SourceCommentMarker, true, true))
					continue;

				if (line.Trim() == "/**/")
				{
					lines[i] = "ignore";
					continue;
				}
			}

			ConvertMultilineComment(ref line, lines, ref lineIndex, ref inComment, ref isDocComment, out bool _);

			ConversionError.GetInsertedLineCount(lines, i, out int insertedCount);

			i += insertedCount;

			lines[i] = line;
		}
	}

	/// <summary>
	/// Rewrites one line of a block comment. Inside the comment, VB lines get /// or // in front
	/// and Python lines get //; other targets get the preserve marker after the indentation. A line
	/// that opens a comment gets that comment's start rewritten the same way. An inline comment
	/// followed by code is removed, and an unterminated comment after '{' is moved with its text to
	/// a new line after the brace.
	/// </summary>
	private static void ConvertMultilineComment(ref string line, List<string> lines, ref int lineIndex, ref bool inComment, ref bool isDocComment, out bool converted)
	{
		converted = false;

		if (inComment)
		{
			int endIndex = StringBuilderCSharp.IndexOf(line, "*/");
			if (endIndex > -1)
			{
				if (ProjectInfoCSharp.TargetIsVB)
				{
					line = line.Remove(endIndex, 2);
					if (isDocComment)
						line = "///" + line;
					else
						line = "//" + line;
				}
				else if (ProjectInfoCSharp.TargetIsPython)
				{
					line = line.Remove(endIndex, 2);
					line = "//" + line;
				}
				else if (StringBuilderCSharp.StartsWith(line, multilineCommentIndent))
					line = multilineCommentIndent + MultilinePreserveMarker + line.Substring(multilineCommentIndent.Length);
				else
					line = Utility.LeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();

				converted = true;
				inComment = false;
				isDocComment = false;
				return;
			}

			if (ProjectInfoCSharp.TargetIsVB)
			{
				if (isDocComment)
					line = "///" + line;
				else
					line = "//" + line;
			}
			else if (ProjectInfoCSharp.TargetIsPython)
				line = "//" + line;
			else if (StringBuilderCSharp.StartsWith(line, multilineCommentIndent))
				line = multilineCommentIndent + MultilinePreserveMarker + line.Substring(multilineCommentIndent.Length);
			else
				line = Utility.LeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();

			converted = true;
			return;
		}

		if (Utility.IndexOfOutsideStrings(line, "/*", 0, true) > -1)
		{
			multilineCommentIndent = "";

			int lineCommentIndex = CommentsConverter.IndexOfLineComment(line);

			int startIndex = -1;
			while ((startIndex = Utility.IndexOfOutsideStrings(line, "/*", startIndex + 1, true)) > -1)
			{
				if (AppCore.IsCancelled) return;

				if (lineCommentIndex > -1 && lineCommentIndex < startIndex)
					continue;

				bool atLineStart;
				if (Utility.StartsWithAt(line, 0, "/*", true, true))
					atLineStart = true;
				else
				{
					if (line[startIndex - 1] == '/')
						return;

					atLineStart = false;
				}

				if (Utility.StartsWithAt(line, startIndex, "/**", false, true))
					isDocComment = true;

				int endIndex = StringBuilderCSharp.IndexOf(line, "*/", startIndex + 2);
				if (endIndex > -1 && endIndex + 2 < line.Length && Utility.StartsWithAt(line, endIndex + 2, "/*", false, true))
					endIndex = StringBuilderCSharp.IndexOf(line, "*/", endIndex + 2);

				if (endIndex == -1)
				{
					// The comment continues on the following lines.
					inComment = true;

					if (atLineStart)
					{
						if (ProjectInfoCSharp.TargetIsVB)
						{
							if (isDocComment)
								line = "///" + line.Remove(startIndex, 3);
							else
								line = "//" + line.Remove(startIndex, 2);
						}
						else if (ProjectInfoCSharp.TargetIsPython)
							line = "//" + line.Remove(startIndex, 2);
						else
						{
							multilineCommentIndent = Utility.LeadingWhitespace(line);
							line = Utility.LeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();
							startIndex += MultilinePreserveMarker.Length;
						}

						converted = true;
					}
					else
					{
						// A comment that opens after '{' and runs on is moved to its own line
						// after a new brace line, and this line keeps only the code before the
						// brace. The comment state is reset because the comment now starts on that
						// inserted line.
						if (Utility.PreviousNonSpaceChar(line, startIndex - 1) == '{')
						{
							// Move the comment after an opening brace to its own line:
							int braceIndex = line.LastIndexOf('{', startIndex);
							string commentText = line.Substring(startIndex);

							lineIndex++;
							lines.Insert(lineIndex, Utility.LeadingWhitespace(line) + "{");
							lineIndex++;
							lines.Insert(lineIndex, Utility.LeadingWhitespace(line) + commentText);

							line = line.Substring(0, braceIndex).TrimEnd();
							inComment = false;
							isDocComment = false;
							return;
						}

						if (ProjectInfoCSharp.TargetIsVB)
						{
							if (isDocComment)
								line = StringBuilderCSharp.ReplaceAt(line, startIndex, 3, "//''");
							else
								line = StringBuilderCSharp.ReplaceAt(line, startIndex, 2, "//");
						}
						else if (ProjectInfoCSharp.TargetIsPython)
							line = StringBuilderCSharp.ReplaceAt(line, startIndex, 2, "//");
						else
						{
							line = line.Insert(startIndex, MultilinePreserveMarker);
							startIndex += MultilinePreserveMarker.Length;
						}
					}
				}
				else if (line.Length > endIndex + 2 && !string.IsNullOrWhiteSpace(line.Substring(endIndex + 2)))
				{
					// Remove an inline comment that is followed by code:
					if (atLineStart)
						line = Utility.LeadingWhitespace(line) + line.Substring(endIndex + 2).Trim();
					else
					{
						// An inline comment followed by code is cut out, and spacing is normalized
						// where it was.
						line = line.Substring(0, startIndex) + line.Substring(endIndex + 2);
						Utility.NormalizeSpaces(ref line);
					}

					isDocComment = false;
				}
				else
				{
					// The comment ends at the end of the line:
					if (atLineStart)
					{
						if (ProjectInfoCSharp.TargetIsVB)
						{
							line = line.Remove(endIndex, 2);
							if (isDocComment)
								line = StringBuilderCSharp.ReplaceAt(line, startIndex, 3, "///");
							else
								line = StringBuilderCSharp.ReplaceAt(line, startIndex, 2, "//");
						}
						else if (ProjectInfoCSharp.TargetIsPython)
						{
							line = line.Remove(endIndex, 2);
							line = StringBuilderCSharp.ReplaceAt(line, startIndex, 2, "//");
						}
						else
						{
							line = Utility.LeadingWhitespace(line) + MultilinePreserveMarker + line.TrimStart();
							startIndex += MultilinePreserveMarker.Length;
						}

						converted = true;
					}
					else
					{
						// The end marker is removed before the start is replaced; it lies after
						// the start, so the start index stays valid.
						line = line.Remove(endIndex, 2);
						if (isDocComment && ProjectInfoCSharp.TargetIsVB)
							line = StringBuilderCSharp.ReplaceAt(line, startIndex, 3, "//''");
						else
							line = StringBuilderCSharp.ReplaceAt(line, startIndex, 2, "//");
					}

					isDocComment = false;
				}
			}
		}
	}

	/// <summary>
	/// Splits a constructor initializer off the declaration: public C(int a) : base(a) gives the
	/// line public C(int a) and the initializer base(a). The spacing normalization of ": this" and
	/// ": base" stays in the line even when false is returned.
	/// </summary>
	private static bool SplitConstructorInitializer(ref string line, out string initializer)
	{
		initializer = "";

		line = Utility.ReplaceOutsideStrings(line, ": this", ":this", false, true);
		line = Utility.ReplaceOutsideStrings(line, ":this (", ":this(", false, true);

		int thisIndex = Utility.IndexOfOutsideStrings(line, ":this(", 0, true);
		if (thisIndex > -1)
		{
			initializer = line.Substring(thisIndex + 1).TrimStart();
			line = line.Substring(0, thisIndex).TrimEnd();
			return true;
		}

		line = Utility.ReplaceOutsideStrings(line, ": base", ":base", false, true);
		line = Utility.ReplaceOutsideStrings(line, ":base (", ":base(", false, true);

		int baseIndex = Utility.IndexOfOutsideStrings(line, ":base(", 0, true);
		if (baseIndex > -1)
		{
			initializer = line.Substring(baseIndex + 1).TrimStart();
			line = line.Substring(0, baseIndex).TrimEnd();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Post-pass over converted code for lambdas whose block starts on the next code line. A block
	/// of exactly one return statement is folded into an expression lambda, along with a following
	/// line starting with ')' or ','. Any other block lambda records an error and is marked, and
	/// trailing ')', ',' or ';' lines and chained block lambdas after it are commented out. The
	/// input is returned unchanged if no block lambda is found.
	/// </summary>
	public static string ConvertBlockLambdas(string code)
	{
		List<string> lines = Utility.SplitLines(code);
		StringBuilder result = new StringBuilder(code.Length);

		bool blockLambdaFound = false;

		int i = -1;
		while (i < lines.Count - 1)
		{
			if (AppCore.IsCancelled) return "";

			ConversionError.BeginLine();

			i++;

			string line = lines[i];

			if (line == "ignore")
				continue;

			string comment = "";

			// Comment lines are copied as they are, without error handling.
			if (!Utility.StartsWithAt(line, 0, CommentsConverter.CommentMarker, true, true))
			{
				CommentsConverter.ExtractComment(ref line, out comment);

				int arrowIndex = -1;
				while ((arrowIndex = Utility.IndexOfOutsideStrings(line, "=>", arrowIndex + 1, true)) > -1)
				{
					int afterArrow = arrowIndex + "=>".Length;

					if (afterArrow >= line.Length || Utility.NextNonSpaceChar(line, afterArrow) == '{')
					{
						int braceLine = ConvertToDestinationLanguage.NextCodeLineIndex(lines, i + 1);

						if (braceLine > -1 && lines[braceLine].TrimStart().StartsWith('{'))
						{
							blockLambdaFound = true;

							int blockStart = braceLine;
							int blockEnd = BlockFinder.GetBlockEndIndex(lines, blockStart);

							if (blockEnd > -1)
							{
								bool converted = false;

								// Exactly three lines, "{", the return and "}", make a
								// single-statement block.
								if (blockEnd == blockStart + 2)
								{
									// Convert a block with a single return statement to an expression lambda:
									string statement = lines[blockStart + 1].Trim();
									if (StringBuilderCSharp.StartsWith(statement, "return "))
									{
										// The return value, without return, ';' and trailing
										// spaces, is inserted after the arrow. Text after the
										// block's '}' is appended to the line.
										line = line.Insert(arrowIndex + "=>".Length, " " + statement.Substring("return ".Length).TrimEnd(new char[] { ';', ' ' }));

										converted = true;

										string endLine = lines[blockEnd].Trim();
										if (endLine.Length > 1)
											line += endLine.Substring(1);

										lines[blockStart] = "ignore";
										lines[blockStart + 1] = "ignore";
										lines[blockEnd] = "ignore";

										if (blockEnd + 1 < lines.Count)
										{
											string afterBlock = lines[blockEnd + 1].Trim();
											if (afterBlock.StartsWith(')') || afterBlock.StartsWith(','))
											{
												line += afterBlock;
												lines[blockEnd + 1] = "ignore";
											}
										}
									}
								}

								if (!converted)
								{
									ConversionError.AddError(ErrorDescription.BlockLambda);

									BlockFinder.MarkBlockLambda(ref line, lines, i);

									string previous = "";
									// After the block, non-empty code lines starting with ')', ','
									// or ';' are commented out. A '{' line right after a line
									// ending in "=>" is a further block lambda, which is commented
									// out whole. Any other code line ends the scan.
									for (int k = blockEnd + 1; k < lines.Count; k++)
									{
										string next = lines[k].TrimStart();

										if (next.AsSpan().TrimEnd().Length != 0 && !Utility.StartsWithAt(next, 0, CommentsConverter.CommentMarker, true, true))
										{
											if (next.StartsWith(')') || next.StartsWith(',') || next.StartsWith(';'))
											{
												lines[k] = CommentsConverter.CommentOut(lines[k]);
											}
											else
											{
												if (!next.StartsWith('{') || !StringBuilderCSharp.EndsWith(previous.TrimEnd(), "=>"))
													break;

												int innerEnd = BlockFinder.GetBlockEndIndex(lines, k);
												BlockFinder.CommentOutBlock(lines, k - 1);
												previous = lines[innerEnd].TrimStart();
												continue;
											}

											previous = next;
										}
									}

									// Only the first unconverted block lambda of a line is
									// handled.
									break;
								}
							}
						}
					}
				}

				ConversionError.FlushErrors(result);
			}

			if (result.Length == 0)
				result.Append(line);
			else
				result.Append("\r\n" + line);

			if (comment.Length > 0)
				result.Append(" " + CommentsConverter.CommentMarker + comment);
		}

		// Returns the rebuilt text only when a block lambda was found, so code without one comes
		// back exactly as given.
		if (blockLambdaFound)
			return result.ToString();

		return code;
	}
}
