/*
 * Opens the naming options: a Boolean for Python naming and a choice of None, SingleUnderscore or
 * DoubleUnderscore for private member names. The caller's selectedRow decides which of the two
 * editors has the focus, and any value outside 0 to 1 focuses the first.
 */
using System.Collections.Generic;

namespace Dorbevo
{
    internal sealed class winNamingConventions : winOptions
    {
        public winNamingConventions(int selectedRow) : base(OptionCategories.NamingConventions, new List<OptionInfo>
        {
            new OptionInfo(OptionKind.Boolean, "python_naming_conventions", "Use the Python naming conventions", null, "false",
                "Renames declarations to the Python (PEP 8) forms: snake_case for locals, fields and methods, UPPER_CASE for constants and enum members. Otherwise the C# names are kept.",
                "(MyHTTPValue becomes my_http_value.)"),
            new OptionInfo(OptionKind.Choice, "private_member_style", "Private member names", new List<string> { "None", "SingleUnderscore", "DoubleUnderscore" }, "None",
                "How the names of private members are marked.", "(_name or __name)")
        }, selectedRow)
        {
        }
    }
}
