/*
 * Gives the converter's passes static wrappers, each of which forwards its arguments unchanged to
 * LineScanner or StringExtensions and returns that method's result. Several names lead to the same
 * target, so they behave alike whatever their names suggest. The class holds no state; the two
 * properties read LineScanner's indentation of the line being converted.
 */
namespace CSharpToPythonLogic;

/// <summary>Code-aware line scanning (the work is done by <see cref="LineScanner"/>) and plain ordinal string operations.</summary>
internal static class StringHelper
{
    /// <summary>Leading white space of the line being converted.</summary>
    public static string CurrentLeadingSpace => LineScanner.CurrentIndentation;

    /// <summary>Leading white space of the line being converted.</summary>
    public static string Indent => LineScanner.CurrentIndentation;

    /// <summary>
    /// GetLeadingSpace, GetIndentation and IndentationOf all return LineScanner.Indentation of the
    /// line passed in, while the two properties above read the line being converted.
    /// </summary>
    public static string GetLeadingSpace(string line) => LineScanner.Indentation(line);

    public static string GetIndentation(string line) => LineScanner.Indentation(line);

    public static string IndentationOf(string line) => LineScanner.Indentation(line);

    public static List<string> SplitLines(string text) => LineScanner.SplitLines(text);

    /// <summary>
    /// StartsWithAt and MatchesAt make the same LineScanner.OccursAt call; the char overloads take
    /// no caseSensitive flag.
    /// </summary>
    public static bool StartsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool StartsWithAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.OccursAt(text, index, value, skipWhiteSpace);

    public static bool MatchesAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.OccursAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool MatchesAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.OccursAt(text, index, value, skipWhiteSpace);

    /// <summary>
    /// EndsWithAt and MatchesEndingAt both return LineScanner.EndsAt, with the same string and char
    /// overloads.
    /// </summary>
    public static bool EndsWithAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.EndsAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool MatchesEndingAt(string text, int index, string value, bool skipWhiteSpace, bool caseSensitive) => LineScanner.EndsAt(text, index, value, skipWhiteSpace, caseSensitive);

    public static bool MatchesEndingAt(string text, int index, char value, bool skipWhiteSpace) => LineScanner.EndsAt(text, index, value, skipWhiteSpace);

    /// <summary>
    /// ReplaceWord, ReplaceWholeWord and ReplaceAtDepth all call LineScanner.ReplaceWord with the
    /// same arguments, so ReplaceAtDepth adds no handling of its own.
    /// </summary>
    public static string ReplaceWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    public static string ReplaceWholeWord(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    public static string ReplaceAtDepth(string text, string word, string replacement, bool replaceAll, bool caseSensitive) => LineScanner.ReplaceWord(text, word, replacement, replaceAll, caseSensitive);

    /// <summary>
    /// SplitOutsideBrackets, SplitTopLevel and GetTokens all return
    /// LineScanner.SplitOutsideLiterals, the same splitting that Strings.Split and
    /// MemberReplacement's argument lists use.
    /// </summary>
    public static List<string> SplitOutsideBrackets(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static List<string> SplitTopLevel(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    public static List<string> GetTokens(string text, char separator, bool trimParts) => LineScanner.SplitOutsideLiterals(text, separator, trimParts);

    /// <summary>
    /// IndexOfOutsideStrings and IndexOfText run the same LineScanner.IndexOf search; CharPosition
    /// is its char form.
    /// </summary>
    public static int IndexOfOutsideStrings(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOf(text, value, startIndex, caseSensitive);

    public static int IndexOfOutsideStrings(string text, char value, int startIndex) => LineScanner.IndexOf(text, value, startIndex);

    public static int IndexOfText(string text, string value, int startIndex, bool caseSensitive) => LineScanner.IndexOf(text, value, startIndex, caseSensitive);

    public static int CharPosition(string text, char value, int startIndex) => LineScanner.IndexOf(text, value, startIndex);

    public static int IndexOfWord(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>
    /// IndexOfAtDepth is IndexOfWord under another name; callers loop by passing the last index
    /// plus one as startIndex.
    /// </summary>
    public static int IndexOfAtDepth(string text, string word, int startIndex, bool caseSensitive) => LineScanner.IndexOfWord(text, word, startIndex, caseSensitive);

    /// <summary>
    /// The line is passed by reference, so the caller's variable receives the rewritten text.
    /// </summary>
    public static void NormalizeSpaces(ref string line) => LineScanner.CollapseWhiteSpace(ref line);

    /// <summary>
    /// The char and startIndex go to LineScanner.LastIndexOfWord.
    /// </summary>
    public static int LastIndexOfBefore(string text, char value, int startIndex) => LineScanner.LastIndexOfWord(text, value, startIndex);

    public static char FirstNonSpaceCharAt(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    /// <summary>
    /// CharAt returns LineScanner.NextNonSpaceChar, as FirstNonSpaceCharAt and GetNextCharacter do,
    /// not simply text[index].
    /// </summary>
    public static char CharAt(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    public static char GetNextCharacter(string text, int index) => LineScanner.NextNonSpaceChar(text, index);

    /// <summary>
    /// LastNonSpaceCharAt, NonSpaceCharAtOrBefore and GetPreviousCharacter are three names for
    /// LineScanner.PreviousNonSpaceChar, which Strings.GetChar also returns.
    /// </summary>
    public static char LastNonSpaceCharAt(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    public static char NonSpaceCharAtOrBefore(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    public static char GetPreviousCharacter(string text, int index) => LineScanner.PreviousNonSpaceChar(text, index);

    public static int CountOccurrences(string text, string value) => LineScanner.CountOccurrences(text, value);

    public static string ReplaceAt(string text, int index, int count, string replacement) => StringExtensions.ReplaceRange(text, index, count, replacement);

    public static bool StartsWith(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    public static bool StartsWithOrdinal(string text, string value) => StringExtensions.StartsWithOrdinal(text, value);

    /// <summary>
    /// startIndex reaches StringExtensions.IndexOfOrdinal as given, without the check
    /// Strings.GetFirstIndex makes, which returns -1 for a start past the end and raises a negative
    /// start to 0.
    /// </summary>
    public static int IndexOf(string text, string value, int startIndex) => StringExtensions.IndexOfOrdinal(text, value, startIndex);

    public static int IndexOfOrdinal(string text, string value, int startIndex) => StringExtensions.IndexOfOrdinal(text, value, startIndex);

    /// <summary>
    /// LastIndexOf and LastIndexOfOrdinal both return StringExtensions.LastIndexOfOrdinal with the
    /// same arguments.
    /// </summary>
    public static int LastIndexOf(string text, string value, int startIndex) => StringExtensions.LastIndexOfOrdinal(text, value, startIndex);

    public static int LastIndexOfOrdinal(string text, string value, int startIndex) => StringExtensions.LastIndexOfOrdinal(text, value, startIndex);
}
