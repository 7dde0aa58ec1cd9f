/*
 * Defines the whitespace-formatting option page: one choice option for how far the braces added
 * around a statement are indented, with values -1, 0 and 1 and default -1, passed to the
 * winOptions base along with the row to select.
 */
using System.Collections.Generic;

namespace Dorbevo
{
    internal sealed class winWhiteSpaceFormatting : winOptions
    {
        public winWhiteSpaceFormatting(int selectedRow) : base(OptionCategories.WhiteSpaceFormattingOptions, new List<OptionInfo>
        {
            new OptionInfo(OptionKind.Choice, "inserted_brace_indent_level", "Indentation of the braces added around a statement", new List<string> { "-1", "0", "1" }, "-1",
                "Where the first pass puts the braces it adds around a statement that had none, in indentation levels relative to that statement: -1 puts them at the level of the enclosing statement.", "")
        }, selectedRow)
        {
        }
    }
}
