/*
 * Defines the Additions and Omissions options page as a winOptions with three options. They are a
 * text file header (empty for none), a boolean for the Python main entry point (default true), and
 * a choice between commenting or removing region lines (default CommentRegion).
 */
using System.Collections.Generic;

namespace Dorbevo
{
    internal sealed class winAdditionsAndOmissions : winOptions
    {
        public winAdditionsAndOmissions() : base(OptionCategories.AdditionsAndOmissions, new List<OptionInfo>
        {
            new OptionInfo(OptionKind.Text, "file_header", "File header", null, "",
                "The text written at the top of each converted file, each line as a Python comment. Empty for none.", ""),
            new OptionInfo(OptionKind.Boolean, "generate_main_function_calling_original_main_method", "Add a main function that calls the original Main method", null, "true",
                "Adds the Python entry point (if __name__ == '__main__') that calls the converted Main method.", ""),
            new OptionInfo(OptionKind.Choice, "region_conversion", "#region and #endregion lines", new List<string> { "CommentRegion", "RemoveRegion" }, "CommentRegion",
                "Keeps the region lines as comments, or removes them.", "")
        }, -1)
        {
        }
    }
}
