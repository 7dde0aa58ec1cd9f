/*
 * Opens the miscellaneous conversion options: fourteen Boolean options covering type hints, switch
 * conversion, static classes, indentation, dictionary reads, parameter defaults, nameof and
 * reflection caching. Building the editors, reading the current values and storing them on OK all
 * happen in winOptions. This class only supplies the category title and the option list, with
 * focus on the first option.
 */
using System.Collections.Generic;

namespace Dorbevo
{
    internal sealed class winMiscOptions : winOptions
    {
        /// <summary>
        /// Each OptionInfo gives the kind, the option name used as the ConverterOptions key, the
        /// title, the choice values (null for Boolean), the default as text, the description and an
        /// example. All examples here are empty, so only the description shows. The descriptions of
        /// generic_base_class and temp_dictionary_values_code_expression tie them to another
        /// option, but the dialog stores each value on its own.
        /// </summary>
        public winMiscOptions() : base(OptionCategories.MiscellaneousOptions, new List<OptionInfo>
        {
            new OptionInfo(OptionKind.Boolean, "type_hints", "Write Python type hints", null, "true",
                "Parameter and return annotations, TypeVar and typing imports.", ""),
            new OptionInfo(OptionKind.Boolean, "simplified_type_hints", "Simplified type hints", null, "false",
                "Writes List[T] for an array type argument and no Optional[...] around type arguments.", ""),
            new OptionInfo(OptionKind.Boolean, "generic_base_class", "Generic classes derive from typing.Generic", null, "true",
                "Only with type hints, which declare the TypeVars.", ""),
            new OptionInfo(OptionKind.Boolean, "switch_to_match_statements", "Convert switch statements to match statements", null, "false",
                "A match statement needs Python 3.10; otherwise a switch becomes an if/elif chain.", ""),
            new OptionInfo(OptionKind.Boolean, "convert_static_classes", "Keep the static marker of static classes", null, "true",
                "A static class keeps its static marker through the declaration conversion (Python has no static classes).", ""),
            new OptionInfo(OptionKind.Boolean, "use_block_tracker", "Indent from the open blocks", null, "true",
                "Indents the Python lines from the tracked open blocks (loops, try blocks), not from the brace depth alone.", ""),
            new OptionInfo(OptionKind.Boolean, "temp_dictionary_values_code", "Store dictionary values in a temporary variable", null, "false",
                "A dictionary value read by index is first stored in a temporary variable.", ""),
            new OptionInfo(OptionKind.Boolean, "temp_dictionary_values_code_expression", "Also inside expressions", null, "false",
                "With the option above, the temporary variable is also used inside expressions.", ""),
            new OptionInfo(OptionKind.Boolean, "reflection_default_values", "Keep the .NET form of reflected parameter defaults", null, "false",
                "Optional parameter defaults read by reflection keep their .NET form (System.Reflection.Missing.Value, DateTime.Parse).", ""),
            new OptionInfo(OptionKind.Boolean, "framework_default_values", "Keep the .NET form of framework parameter defaults", null, "false",
                "Optional parameter defaults of framework methods keep their .NET form.", ""),
            new OptionInfo(OptionKind.Boolean, "skip_default_calls", "Leave 'default' arguments as they are", null, "false",
                "Arguments that start with \"default\" are left as they are when named arguments are converted.", ""),
            new OptionInfo(OptionKind.Boolean, "keep_nameof_as_function", "Keep nameof as a function call", null, "false",
                "nameof(x) stays a function call instead of becoming the name as a string.", ""),
            new OptionInfo(OptionKind.Boolean, "keep_raw_datetime_defaults", "Keep the raw text of DateTime parameter defaults", null, "false",
                "A DateTime parameter default keeps the raw value text.", ""),
            new OptionInfo(OptionKind.Boolean, "disable_reflection_member_cache", "Read reflected members on each lookup", null, "false",
                "Reads the members of a reflected type again on each lookup instead of caching them.", "")
        }, -1)
        {
        }
    }
}
