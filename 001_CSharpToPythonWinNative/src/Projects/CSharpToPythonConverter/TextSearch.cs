/*
 * Holds one static search setup that derived classes share: SetSearch stores the text and options,
 * and FindNext uses them to find the next match at or after a start index. With regex off, the
 * case and whole-word flags pick one of four plain-text searches.
 */
using System.Text.RegularExpressions;
namespace CSharpToPython;
internal class TextSearch {
    protected static bool UseRegex {
        get;
        private set;
    }
    protected static Regex _regex {
        get;
        private set;
    }
    protected static bool MatchCase {
        get;
        private set;
    }
    protected static bool WholeWord {
        get;
        private set;
    }
    /// <summary>
    /// The regex is compiled only when useRegex is true; an invalid pattern makes the Regex
    /// constructor throw here, not in FindNext.
    /// </summary>
    protected static void SetSearch(string searchText, bool matchCase, bool wholeWord, bool useRegex) {
        SearchText = searchText;
        MatchCase = matchCase;
        WholeWord = wholeWord;
        UseRegex = useRegex;
        if (useRegex) {
            _regex = new Regex(SearchText, MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
        }
    }
    public static bool HasSearchText => SearchText.Length > 0;
    /// <summary>
    /// Returns the match index or -1; an exception from Regex.Match, such as a start index past the
    /// end, is caught and reported through regexFailed instead.
    /// </summary>
    protected static int FindNext(string text, int startIndex, out Match match, out bool regexFailed) {
        match = null;
        regexFailed = false;
        if (UseRegex) {
            try {
                match = _regex.Match(text, startIndex);
                if (match.Success) {
                    return match.Index;
                }
                return -1;
            } catch {
                regexFailed = true;
                return -1;
            }
        }
        if (MatchCase && WholeWord) {
            return TextUtilities.IndexOfWholeWord(text, SearchText, startIndex, false, true);
        }
        if (MatchCase) {
            // IndexOf with a string argument uses the current culture's comparison rules.
            return text.IndexOf(SearchText, startIndex);
        }
        if (WholeWord) {
            return TextUtilities.IndexOfWholeWord(text, SearchText, startIndex, false, false);
        }
        return StringUtilities.IndexOfIgnoreCase(text, SearchText, startIndex);
    }
    protected static string SearchText {
        get;
        private set;
    } = "";
}
