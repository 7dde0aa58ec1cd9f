using System.Collections.Generic;

namespace Dorbevo
{
    internal sealed class winMessageActivation : winOptions
    {
        public winMessageActivation() : base(OptionCategories.ConversionMessageOptions, new List<OptionInfo>
        {
            new OptionInfo(OptionKind.Boolean, "show_task_messages", "To-do tasks", null, "true",
                "\"TODO TASK:\" comments where code could not be converted, or needs a change by hand.", ""),
            new OptionInfo(OptionKind.Boolean, "show_warning_messages", "Warnings", null, "true",
                "\"WARNING:\" comments where the converted code may not behave as the original.", ""),
            new OptionInfo(OptionKind.Boolean, "show_note_messages", "Notes", null, "true",
                "\"NOTE:\" comments about how something was converted.", "")
        }, -1)
        {
        }
    }
}
