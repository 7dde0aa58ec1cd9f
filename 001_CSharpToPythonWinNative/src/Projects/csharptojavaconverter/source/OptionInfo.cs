/*
 * Describes one option: its kind, name, title, allowed values, default, description and example,
 * all set once by the constructor. The values list is stored as passed, not copied, so later
 * changes the caller makes to that list show through Values.
 */
using System.Collections.Generic;
namespace CSharpToPython;
internal sealed class OptionInfo {
    public OptionKind Kind {
        get;
    }
    public string Name {
        get;
    }
    public string Title {
        get;
    }
    public List<string> Values {
        get;
    }
    public string DefaultValue {
        get;
    }
    public string Description {
        get;
    }
    public string Example {
        get;
    }
    public OptionInfo(OptionKind kind, string name, string title, List<string> values, string defaultValue, string description, string example) {
        Kind = kind;
        Name = name;
        Title = title;
        Values = values;
        DefaultValue = defaultValue;
        Description = description;
        Example = example;
    }
}
