/// <summary>
/// The kind of a logical line of C# code, as the line classification (<see cref="CSharpToPythonConvert.LogicHeaders.GetLineType"/>) finds it.
/// </summary>
public enum LogicalLineType
{
    None,
    MethodLogic,
    FieldDeclaration,
    StandardMethodHeader,
    PropertyMethodHeader,
    ConstructorMethodHeader,
    OperatorMethodHeader,
    PartialConstructorDefinition,
    DelegateDeclaration,
    EventDeclaration,
    CustomEventHeader,
    APIDeclaration,
    ClassHeader,
    StructureHeader,
    InterfaceHeader,
    RecordHeader,
    EnumHeader,
    ExtensionBlock,
    UsingDirective,
    NamespaceStatement
}
