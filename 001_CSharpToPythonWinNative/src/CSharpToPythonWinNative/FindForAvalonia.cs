/*
 * Find support for one text box in the Avalonia UI. find_original_or_converted_start opens the
 * find dialog, seeded with the selection or the last search term, and hands this engine to the
 * dialog. find_setup_and_next_async stores the search options in the base class and then searches,
 * and find_next_async repeats the last search. A search starts one character past the selection
 * start, wraps to the top when nothing is found, then selects the match and focuses the box.
 */
using Avalonia.Controls;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Input;

namespace Dorbevo
{
    //This version of the class is for the Avalonia UI
    internal sealed class FindEngine : FindEngineBase
    {
        readonly TextBox textBox;
        readonly Window owner;
        /// <summary>
        /// The last find dialog opened; messages from searches started through
        /// find_setup_and_next_async are shown over it.
        /// </summary>
        winFind lastWinFindInst;

        public FindEngine(TextBox textBox, Window owner) : base()
        {
            this.textBox = textBox;
            this.owner = owner;
        }

        public async Task find_original_or_converted_start(FindResultsTarget part)
        {
            // An empty or whitespace-only box has nothing to search, so no dialog opens and focus
            // goes back to the box.
            if (string.IsNullOrWhiteSpace(textBox.Text))
            {
                if (part == FindResultsTarget.OriginalCode)
                    await MainUI.show_message_box_static_async(owner, "There is no original code to search.");
                else
                    await MainUI.show_message_box_static_async(owner, "There is no converted code to search.");
                textBox.Focus();
                return;
            }

            string findText;
            // The selection seeds the dialog only in plain-text mode, so selected code is never
            // offered as a regex pattern; otherwise the last term is offered, or an empty field.
            if (textBox.SelectedText.Length > 0 && !useRegularExpressions)
                findText = textBox.SelectedText;
            else if (lastSearchTerm.Length > 0)
                findText = lastSearchTerm;
            else
                findText = "";
            string winTitle;
            if (part == FindResultsTarget.OriginalCode)
                winTitle = "Find in Original Code";
            else
                winTitle = "Find in Converted Code";
            lastWinFindInst = new winFind(winTitle, findText, lastWholeWord, lastDirectionForward, useRegularExpressions, this);
            await lastWinFindInst.ShowDialog(owner);
        }

        public async Task find_next_async()
        {
            // Passing false makes "not found" and regex messages appear over the owner window
            // rather than the find dialog.
            await find_next_core(false);
        }

        async public Task find_setup_and_next_async(string findText, bool wholeWord, bool directionForward, bool regEx)
        {
            // The options are stored first, because the messages and the selection length below
            // read lastSearchTerm and useRegularExpressions.
            setStateVars(findText, wholeWord, directionForward, regEx);
            await find_next_core(true);
        }

        async Task find_next_core(bool redisplayFindDialogOnError)
        {
            string str = textBox.Text;
            Match regexMatch = null;
            bool regexException = false;
            int result = -1;
            // Starting at SelectionStart + 1 steps past the current match, so repeated calls
            // advance: with a match selected at 10, the next search starts at 11. When the caret
            // is at the last character this first pass is skipped.
            if (textBox.SelectionStart + 1 < str.Length)
                result = find_core(str, textBox.SelectionStart + 1, out regexMatch, out regexException);
            if (result == -1)
            {
                // With no hit after the caret, the search wraps and covers the whole text from 0,
                // and "not found" is shown only if that also fails.
                result = find_core(str, 0, out regexMatch, out regexException);
                if (result == -1)
                {
                    if (redisplayFindDialogOnError)
                        await MainUI.show_message_box_static_async(lastWinFindInst, "The term \"" + lastSearchTerm + "\" was not found.");
                    else
                        await MainUI.show_message_box_static_async(owner, "The term \"" + lastSearchTerm + "\" was not found.");
                }
            }
            // regexException holds the result of the last find_core call, so a pattern error
            // raised during the wrapped search is reported as well.
            if (regexException == true)
            {
                if (redisplayFindDialogOnError)
                    await MainUI.show_message_box_static_async(lastWinFindInst, "The regex specified caused an exception in the call to System.Text.RegularExpressions.Regex.Match.");
                else
                    await MainUI.show_message_box_static_async(owner, "The regex specified caused an exception in the call to System.Text.RegularExpressions.Regex.Match.");
            }
            if (result > -1)
            {
                textBox.CaretIndex = result;
                textBox.SelectionStart = result;
                // In regex mode the selection length comes from the match, because a match can be
                // longer or shorter than the pattern; otherwise it is the search term's length.
                if (useRegularExpressions)
                    textBox.SelectionEnd = result + regexMatch.Length;
                else
                    textBox.SelectionEnd = result + lastSearchTerm.Length;
                textBox.Focus();
            }
        }


    }

}
