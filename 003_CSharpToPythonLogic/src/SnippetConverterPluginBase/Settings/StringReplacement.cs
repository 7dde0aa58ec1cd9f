/*
 * Applies one find-and-replace rule to code. ApplyTo takes the matches FindMatches yields in text
 * order and skips any that overlap an earlier replacement, fail the whole-word test, or start in a
 * string or comment region the rule excludes. It joins the rest into a new string. Regions maps
 * every character to code, literal or comment, and is built only once a match needs it. Plain
 * searches are ordinal, and a regex pattern is compiled again on every call.
 */
using System.Text;
using System.Text.RegularExpressions;

/// <summary>A user string replacement of the options: find text (or a regular expression) and its replacement, applied before or after the conversion.</summary>
public sealed class StringReplacement
{
    /// <summary>
    /// These are public, unvalidated fields. An empty _find makes ApplyTo return its text
    /// unchanged.
    /// </summary>
    public string _find;
    public string _replace;
    public bool _active;
    public bool _postConversion;
    public bool _matchCase;
    public bool _matchWholeWord;
    public bool _matchInComments;
    public bool _matchInStringLiterals;
    public bool _regex;

    public StringReplacement(string find, string replace, bool active, bool postConversion, bool matchCase, bool matchWholeWord, bool matchInComments, bool matchInStringLiterals, bool regex)
    {
        _find = find;
        _replace = replace;
        _active = active;
        _postConversion = postConversion;
        _matchCase = matchCase;
        _matchWholeWord = matchWholeWord;
        _matchInComments = matchInComments;
        _matchInStringLiterals = matchInStringLiterals;
        _regex = regex;
    }

    /// <summary>
    /// text with every allowed match replaced. Matches in string literals and comments count only when the replacement
    /// says so; pythonCode tells whether text is converted Python ('#' comments) or C# source (// and /* */ comments).
    /// </summary>
    public string ApplyTo(string text, bool pythonCode)
    {
        // Null text stays null, and empty text stays empty.
        if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(_find))
            return text;

        // The region map is built at most once per call, and only when a match survives the
        // earlier checks, so text without matches is never scanned for literals.
        char[] regions = null;
        StringBuilder result = new StringBuilder(text.Length);
        int copied = 0;

        foreach ((int index, int length, string replacement) in FindMatches(text))
        {
            if (index < copied)
                continue;

            if (_matchWholeWord && !IsWholeWord(text, index, length))
                continue;

            regions ??= Regions(text, pythonCode);
            char region = index < regions.Length ? regions[index] : 'c';

            // A match is judged by its first character only, so a match that starts in code and
            // runs into a string is still replaced.
            if ((region == 's' && !_matchInStringLiterals) || (region == 'm' && !_matchInComments))
                continue;

            // Copies the untouched text since the last replacement, then the replacement. For
            // example, text "a.b.c" with find "." and replace "::" appends "a", "::", "b", "::"
            // and finally "c", giving "a::b::c".
            result.Append(text, copied, index - copied).Append(replacement);
            copied = index + length;
        }

        // Every replaced match has a length above zero, so copied stays 0 only when nothing was
        // replaced, and the original string is returned.
        if (copied == 0)
            return text;

        return result.Append(text, copied, text.Length - copied).ToString();
    }

    private IEnumerable<(int Index, int Length, string Replacement)> FindMatches(string text)
    {
        if (_regex)
        {
            Regex regex;
            try
            {
                // Case-insensitivity is the only option the rule controls.
                regex = new Regex(_find, _matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
            catch (ArgumentException)
            {
                // An invalid pattern yields no matches, so ApplyTo returns its text unchanged.
                yield break;
            }

            foreach (Match match in regex.Matches(text))
            {
                // Empty matches, as from a pattern like "x*", are dropped. Result expands
                // references such as $1 or ${name} in _replace for each match.
                if (match.Length > 0)
                    yield return (match.Index, match.Length, match.Result(_replace));
            }

            yield break;
        }

        StringComparison comparison = _matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        int found = -1;

        // Each search starts just past the previous match, so matches never overlap: in "aaaa",
        // find "aa" matches at 0 and 2.
        while ((found = text.IndexOf(_find, found + 1, comparison)) > -1)
        {
            yield return (found, _find.Length, _replace);
            found += _find.Length - 1;
        }
    }

    private static bool IsWholeWord(string text, int index, int length)
    {
        static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

        // A match that touches the start or end of the text counts as bounded on that side.
        return (index == 0 || !IsWordChar(text[index - 1])) && (index + length >= text.Length || !IsWordChar(text[index + length]));
    }

    /// <summary>For each character: 'c' code, 's' inside a string or character literal, 'm' inside a comment.</summary>
    private static char[] Regions(string text, bool pythonCode)
    {
        // Every position gets a value, because each branch moves i forward by at least one and the
        // loop below fills start up to i.
        char[] regions = new char[text.Length];
        int i = 0;

        while (i < text.Length)
        {
            char c = text[i];
            char next = i + 1 < text.Length ? text[i + 1] : '\0';
            int start = i;
            char kind = 'c';

            if (pythonCode && c == '#')
            {
                kind = 'm';
                // The comment ends before the newline, so the newline itself is marked as code.
                i = IndexOrEnd(text, text.IndexOf('\n', i));
            }
            else if (!pythonCode && c == '/' && next == '/')
            {
                kind = 'm';
                i = IndexOrEnd(text, text.IndexOf('\n', i));
            }
            else if (!pythonCode && c == '/' && next == '*')
            {
                kind = 'm';
                int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end == -1 ? text.Length : end + 2;
            }
            else if (!pythonCode && c == '@' && next == '"')
            {
                // In a verbatim string a doubled quote is an escaped quote and is skipped as a
                // pair. The i++ after the loop includes the closing quote.
                kind = 's';
                i += 2;
                while (i < text.Length && !(text[i] == '"' && (i + 1 >= text.Length || text[i + 1] != '"')))
                    i += text[i] == '"' ? 2 : 1;
                i++;
            }
            else if (c == '"' || c == '\'')
            {
                kind = 's';
                i++;
                // A literal ends at its matching quote or at a newline. A backslash skips the next
                // character, so "a\"b" stays one literal.
                while (i < text.Length && text[i] != c && text[i] != '\n')
                    i += text[i] == '\\' ? 2 : 1;
                i++;
            }
            else
            {
                i++;
            }

            // Clamps i when a skip ran past the end, as with a backslash or an unclosed literal at
            // the last character.
            i = Math.Min(i, text.Length);
            for (int j = start; j < i; j++)
                regions[j] = kind;
        }

        return regions;
    }

    /// <summary>
    /// IndexOf returns -1 when no newline follows, so the comment runs to the end of the text.
    /// </summary>
    private static int IndexOrEnd(string text, int index) => index == -1 ? text.Length : index;
}
