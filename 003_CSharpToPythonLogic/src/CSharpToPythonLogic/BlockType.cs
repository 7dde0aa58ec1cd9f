/// <summary>
/// The kind of block that a block header opens, as the block stack of the conversion records it. A brace that no header
/// claims opens a block of no kind (<see cref="UnknownBlock"/>), such as the braces of a case section.
/// </summary>
public enum BlockType
{
    None,
    NamespaceBlock,
    ClassBlock,
    StructBlock,
    InterfaceBlock,
    EnumBlock,
    MethodBlock,
    ConstructorBlock,
    OperatorBlock,
    PropertyBlock,
    IfBlock,
    ElseIfBlock,
    ElseBlock,
    SwitchBlock,
    ForBlock,
    ForEachBlock,
    WhileBlock,
    DoWhileBlock,
    TryBlock,
    CatchBlock,
    FinallyBlock,
    UsingBlock,
    LockBlock,
    FixedBlock,
    CheckedBlock,
    UncheckedBlock,
    OtherBlock,
    UnknownBlock = None
}
