/// <summary>
/// The kind of a logical line as the main pass (<see cref="LineConverter"/>) handles it: a statement is no declaration, so method
/// logic and <see cref="None"/> are one kind. The values are those of <see cref="LogicalLineType"/>.
/// </summary>
internal enum LogicalLineKind
{
    /// <summary>
    /// The values are cast from LogicalLineType one to one, so a kind and its LogicalLineType
    /// counterpart always compare equal as integers; renumbering LogicalLineType renumbers these
    /// too.
    /// </summary>
    None = LogicalLineType.None,
    /// <summary>
    /// MethodLogic has the same value as None. A switch over this enum cannot have both as case
    /// labels, and ToString() may give either name.
    /// </summary>
    MethodLogic = None,
    FieldDeclaration = LogicalLineType.FieldDeclaration,
    StandardMethodHeader = LogicalLineType.StandardMethodHeader,
    PropertyMethodHeader = LogicalLineType.PropertyMethodHeader,
    ConstructorMethodHeader = LogicalLineType.ConstructorMethodHeader,
    OperatorMethodHeader = LogicalLineType.OperatorMethodHeader,
    PartialConstructorDefinition = LogicalLineType.PartialConstructorDefinition,
    DelegateDeclaration = LogicalLineType.DelegateDeclaration,
    EventDeclaration = LogicalLineType.EventDeclaration,
    CustomEventHeader = LogicalLineType.CustomEventHeader,
    APIDeclaration = LogicalLineType.APIDeclaration,
    ClassHeader = LogicalLineType.ClassHeader,
    StructureHeader = LogicalLineType.StructureHeader,
    InterfaceHeader = LogicalLineType.InterfaceHeader,
    RecordHeader = LogicalLineType.RecordHeader,
    EnumHeader = LogicalLineType.EnumHeader,
    ExtensionBlock = LogicalLineType.ExtensionBlock,
    UsingDirective = LogicalLineType.UsingDirective,
    NamespaceStatement = LogicalLineType.NamespaceStatement
}
