namespace CSharpToPython;
/// <summary>How an option is edited: checked or not, one of its values, or free text.</summary>
internal enum OptionKind {
    Boolean,
    Choice,
    Text
}
