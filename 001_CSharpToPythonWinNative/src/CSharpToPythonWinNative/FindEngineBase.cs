using System.Text.RegularExpressions;

namespace Dorbevo
{
    /// <summary>
    /// The search state of the find dialogs (the term, whole word, regular expression, direction) over TextSearch,
    /// under the names FindEngine uses. Searches ignore case. Searching up finds the last match that starts before
    /// startIndex - 1 (FindEngine passes the selection's start plus one); from index 0 it finds the last match in the text.
    /// </summary>
    internal class FindEngineBase : CSharpToPython.TextSearch
    {
        protected static bool useRegularExpressions => UseRegex;

        protected static string lastSearchTerm => SearchText;

        protected static bool lastWholeWord => WholeWord;

        protected static bool lastDirectionForward { get; private set; } = true;

        /// <summary>Starts a new search; a bad regular expression throws ArgumentException and leaves the last search as it was.</summary>
        protected static void setStateVars(string findText, bool wholeWord, bool directionForward, bool regex)
        {
            if (regex)
                _ = new Regex(findText, RegexOptions.IgnoreCase);
            lastDirectionForward = directionForward;
            SetSearch(findText, false, wholeWord, regex);
        }

        protected static int find_core(string text, int startIndex, out Match match, out bool regexFailed)
        {
            if (lastDirectionForward)
                return FindNext(text, startIndex, out match, out regexFailed);

            int limit = startIndex > 0 ? startIndex - 1 : text.Length;
            int found = -1;
            match = null;
            int index = FindNext(text, 0, out Match next, out regexFailed);
            while (index > -1 && index < limit)
            {
                found = index;
                match = next;
                if (index + 1 >= text.Length)
                    break;
                index = FindNext(text, index + 1, out next, out regexFailed);
            }
            return found;
        }
    }
}
